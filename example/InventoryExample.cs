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
    static T Item<T>(string name) where T : InventoryItemBase
    {
        var item = new GameObject(name).AddComponent<T>();
        item.Name = name;
        return item;
    }

    static PlayerController Walker(string name, float x, float y)
    {
        var walker = new GameObject(name);
        walker.transform.position = new Vector3(x, y, 0);
        walker.AddComponent<Collider>();
        return walker.AddComponent<PlayerController>();
    }

    public static void Run()
    {
        Inventory inventory = null;
        Gem gem = null, otherGem = null;
        Axe axe = null;
        FirstAid firstAid = null;
        Crate crate = null;
        ItemDragHandler icon = null;
        ItemDropHandler panel = null;
        MovingPlatform platform = null;
        PlayerController rider = null, sideWalker = null;
        Transform pointB = null;
        Engine.RegisterScene("InventoryScene", () =>
        {
            inventory = new GameObject("Inventory").AddComponent<Inventory>().Set("_slotCount", 4);
            (gem, otherGem, axe, firstAid) = (Item<Gem>("Gem"), Item<Gem>("Gem"), Item<Axe>("Axe"), Item<FirstAid>("FirstAid"));

            var panelObject = new GameObject("InventoryPanel", typeof(RectTransform));
            panelObject.transform.position = new Vector3(200, 50, 0);
            ((RectTransform)panelObject.transform).sizeDelta = new Vector2(400, 100);
            panel = panelObject.AddComponent<ItemDropHandler>();
            panel._Inventory = inventory;
            var iconObject = new GameObject("GemIcon", typeof(RectTransform));
            iconObject.transform.parent = panelObject.transform;
            icon = iconObject.AddComponent<ItemDragHandler>();

            var crateObject = new GameObject("Crate");
            crateObject.AddComponent<Animator>();
            crate = crateObject.AddComponent<Crate>();

            var pointA = new GameObject("PointA");
            pointB = new GameObject("PointB").transform;
            pointB.position = new Vector3(3, 0, 0);
            var platformObject = new GameObject("Platform");
            platformObject.transform.localScale = new Vector3(2, 0.5f, 2);
            platformObject.AddComponent<MeshRenderer>();
            platform = platformObject.AddComponent<MovingPlatform>();
            platform.Positions = new[] { pointA.transform, pointB };
            rider = Walker("PlayerOnTop", 0, 0.75f);
            sideWalker = Walker("PlayerAtSide", 1.2f, 0);
        });
        SceneManager.LoadScene("InventoryScene");

        inventory.ItemAdded += (sender, e) => Debug.Log($"added {e.Item.Name} to slot {e.Item.Slot.Id}, which holds {e.Item.Slot.Count}");
        inventory.ItemRemoved += (sender, e) => Debug.Log($"removed {e.Item.Name} from slot {e.Item.Slot.Id}, which holds {e.Item.Slot.Count}");
        inventory.AddItem(gem);
        inventory.AddItem(otherGem);
        inventory.AddItem(axe);
        Debug.Log($"in the world: gems {gem.gameObject.activeSelf} {otherGem.gameObject.activeSelf}, axe {axe.gameObject.activeSelf}");

        icon.Item = otherGem;
        var drag = new PointerEventData { pointerDrag = icon.gameObject };
        foreach (var (x, y) in new[] { (700f, 300f), (150f, 40f) })
        {
            Engine.MovePointer(new Vector3(x, y));
            icon.OnDrag(drag);
            Debug.Log($"dragging the gem's icon at {icon.transform.position}");
            panel.OnDrop(drag);
            icon.OnEndDrag(drag);
            Debug.Log($"dropped at ({x}, {y}): slot {gem.Slot.Id} holds {gem.Slot.Count}, dragged gem in the world: {otherGem.gameObject.activeSelf}");
        }

        firstAid.OnUse();
        Debug.Log("first aid used: " + (firstAid == null ? "destroyed" : "still there"));
        axe.OnUse();
        Debug.Log("axe used: in the world " + axe.gameObject.activeSelf);

        for (int i = 0; i < 2; i++)
        {
            crate.OnInteract();
            Debug.Log($"crate: \"{crate.InteractText}\", animator open {crate.GetComponent<Animator>().GetBool("open")}");
        }

        platform.gameObject.SendMessage("OnTriggerEnter", rider.GetComponent<Collider>());
        platform.gameObject.SendMessage("OnTriggerEnter", sideWalker.GetComponent<Collider>());
        for (int frame = 1; platform.transform.position != pointB.position; frame++)
        {
            Engine.Frame(Program.FrameTime);
            if (frame % 30 == 0 || platform.transform.position == pointB.position)
            {
                Debug.Log($"platform at {platform.transform.position}, player on top at {rider.transform.position}, player at its side at {sideWalker.transform.position}");
            }
        }
    }
}
