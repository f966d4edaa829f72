/*
 * Builds a small scene of an inventory, a drag icon under a drop panel, a crate and a moving
 * platform with two walkers, then drives them with direct calls in place of player input, UI
 * events and physics, logging what each call changes. Load registers the build method and loads
 * it, which fills the static fields that Run reads, so Load has to come first. Run goes through
 * fixed stages in order: adding items, dropping the icon at two pointer positions, using items,
 * opening the crate twice, and running frames until the platform reaches PointB.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the part of a game that uses the inventory, interaction and platform components: builds
/// their objects in a scene, calls them as that game's player, UI events and physics would, and
/// prints each result.
/// </summary>
public static class InventoryExample
{
    /// <summary>
    /// Each call makes a separate object whose Name equals its object name, so Gem and OtherGem
    /// below are two objects with the same Name.
    /// </summary>
    static T Item<T>(string name) where T : InventoryItemBase
    {
        var item = new GameObject(name).AddComponent<T>();
        item.Name = name;
        return item;
    }

    /// <summary>
    /// Run later hands this Collider to the platform's OnTriggerEnter in place of a physics
    /// contact.
    /// </summary>
    static PlayerController Walker(string name, float x, float y)
    {
        var walker = new GameObject(name);
        walker.transform.position = new Vector3(x, y, 0);
        walker.AddComponent<Collider>();
        return walker.AddComponent<PlayerController>();
    }

    public static Inventory Inventory;
    public static Gem Gem, OtherGem;
    public static Axe Axe;
    public static FirstAid FirstAid;
    public static Crate Crate;
    public static ItemDragHandler Icon;
    public static ItemDropHandler Panel;
    public static MovingPlatform Platform;
    public static PlayerController Rider, SideWalker;
    public static Transform PointB;

    /// <summary>
    /// Builds the example's scene and loads it.
    /// </summary>
    public static void Load()
    {
        Engine.RegisterScene("InventoryScene", () =>
        {
            // Components added while the scene builds get Awake only after the whole build ends,
            // in this engine's LoadNow, so _slotCount is already 4 when Inventory.Awake creates
            // its slots.
            Inventory = new GameObject("Inventory").AddComponent<Inventory>().Set("_slotCount", 4);
            (Gem, OtherGem, Axe, FirstAid) = (Item<Gem>("Gem"), Item<Gem>("Gem"), Item<Axe>("Axe"), Item<FirstAid>("FirstAid"));

            var panelObject = new GameObject("InventoryPanel", typeof(RectTransform));
            panelObject.transform.position = new Vector3(200, 50, 0);
            ((RectTransform)panelObject.transform).sizeDelta = new Vector2(400, 100);
            Panel = panelObject.AddComponent<ItemDropHandler>();
            Panel._Inventory = Inventory;
            var iconObject = new GameObject("GemIcon", typeof(RectTransform));
            // The icon is a child of the panel, so hiding or destroying the panel takes the icon
            // with it.
            iconObject.transform.parent = panelObject.transform;
            Icon = iconObject.AddComponent<ItemDragHandler>();

            var crateObject = new GameObject("Crate");
            crateObject.AddComponent<Animator>();
            Crate = crateObject.AddComponent<Crate>();

            var pointA = new GameObject("PointA");
            PointB = new GameObject("PointB").transform;
            PointB.position = new Vector3(3, 0, 0);
            var platformObject = new GameObject("Platform");
            platformObject.transform.localScale = new Vector3(2, 0.5f, 2);
            platformObject.AddComponent<MeshRenderer>();
            Platform = platformObject.AddComponent<MovingPlatform>();
            Platform.Positions = new[] { pointA.transform, PointB };
            // The rider starts 0.75 above the platform's centre and the side walker 1.2 along x,
            // past half the platform's width of 2.
            Rider = Walker("PlayerOnTop", 0, 0.75f);
            SideWalker = Walker("PlayerAtSide", 1.2f, 0);
        });
        // Called outside a frame, this builds the scene at once, so the static fields are set by
        // the time Load returns.
        SceneManager.LoadScene("InventoryScene");
    }

    public static void Run()
    {
        Load();

        Inventory.ItemAdded += (sender, e) => Debug.Log($"added {e.Item.Name} to slot {e.Item.Slot.Id}, which holds {e.Item.Slot.Count}");
        Inventory.ItemRemoved += (sender, e) => Debug.Log($"removed {e.Item.Name} from slot {e.Item.Slot.Id}, which holds {e.Item.Slot.Count}");
        Inventory.AddItem(Gem);
        Inventory.AddItem(OtherGem);
        Inventory.AddItem(Axe);
        // AddItem hides every item it stores, and four slots leave none of the three refused, so
        // all three print false.
        Debug.Log($"in the world: gems {Gem.gameObject.activeSelf} {OtherGem.gameObject.activeSelf}, axe {Axe.gameObject.activeSelf}");

        Icon.Item = OtherGem;
        var drag = new PointerEventData { pointerDrag = Icon.gameObject };
        foreach (var (x, y) in new[] { (700f, 300f), (150f, 40f) })
        {
            Engine.MovePointer(new Vector3(x, y));
            Icon.OnDrag(drag);
            Debug.Log($"dragging the gem's icon at {Icon.transform.position}");
            Panel.OnDrop(drag);
            Icon.OnEndDrag(drag);
            Debug.Log($"dropped at ({x}, {y}): slot {Gem.Slot.Id} holds {Gem.Slot.Count}, dragged gem in the world: {OtherGem.gameObject.activeSelf}");
        }

        FirstAid.OnUse();
        // The comparison uses UnityEngine.Object's equality, which is true for a destroyed object.
        Debug.Log("first aid used: " + (FirstAid == null ? "destroyed" : "still there"));
        Axe.OnUse();
        Debug.Log("axe used: in the world " + Axe.gameObject.activeSelf);

        for (int i = 0; i < 2; i++)
        {
            Crate.OnInteract();
            Debug.Log($"crate: \"{Crate.InteractText}\", animator open {Crate.GetComponent<Animator>().GetBool("open")}");
        }

        Platform.gameObject.SendMessage("OnTriggerEnter", Rider.GetComponent<Collider>());
        Platform.gameObject.SendMessage("OnTriggerEnter", SideWalker.GetComponent<Collider>());
        // The loop ends only when the platform sits exactly on PointB; with 1/60 s frames, frame %
        // 30 logs twice a second, and the last frame is logged too.
        for (int frame = 1; Platform.transform.position != PointB.position; frame++)
        {
            Engine.Frame(Program.FrameTime);
            if (frame % 30 == 0 || Platform.transform.position == PointB.position)
            {
                Debug.Log($"platform at {Platform.transform.position}, player on top at {Rider.transform.position}, player at its side at {SideWalker.transform.position}");
            }
        }
    }
}
