/*
 * Exercises the inventory example through three facts: adding, stacking and removing items with a
 * drag-and-drop icon and panel; using consumable and other items along with the crate's
 * interaction toggle; and a moving platform that carries a rider. The facts work on shared objects
 * reached through the Demo alias. Within a fact, the order of the AddItem calls decides which slot
 * ids the assertions expect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Demo = InventoryExample;

public class InventoryTests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for each fact, so this constructor runs before every fact and
    /// each one starts from a freshly loaded example.
    /// </summary>
    public InventoryTests() => Demo.Load();

    [Fact]
    public void InventoryStacksByNameRemovesAndTakesDropsOffThePanelOnly()
    {
        // Records add and remove events as +Name or -Name in the order they fire. The final
        // assertion checks the whole sequence, which shows that stacking onto an existing slot
        // still raises ItemAdded.
        var events = new List<string>();
        Demo.Inventory.ItemAdded += (sender, e) => events.Add("+" + e.Item.Name);
        Demo.Inventory.ItemRemoved += (sender, e) => events.Add("-" + e.Item.Name);
        Demo.Inventory.AddItem(Demo.Gem);
        Demo.Inventory.AddItem(Demo.OtherGem);
        Demo.Inventory.AddItem(Demo.Axe);
        // Gem and OtherGem land in the same slot, 0, with count 2, and Axe takes slot 1. The next
        // assertion also shows that every added item is deactivated.
        Assert.Same(Demo.Gem.Slot, Demo.OtherGem.Slot);
        Assert.Equal((0, 2, 1), (Demo.Gem.Slot.Id, Demo.Gem.Slot.Count, Demo.Axe.Slot.Id));
        Assert.False(Demo.Gem.gameObject.activeSelf || Demo.OtherGem.gameObject.activeSelf || Demo.Axe.gameObject.activeSelf);

        // Stacking goes by Name, whatever the item is; a full inventory leaves an item in the world.
        var key = new GameObject("Key").AddComponent<Key>();
        key.Name = "Axe";
        Demo.Inventory.AddItem(key);
        Assert.Same(Demo.Axe.Slot, key.Slot);
        // Slot ids so far are Gem 0 and Axe 1. FirstAid takes 2 and Food takes 3, after which
        // Extra finds no free slot, so here the inventory holds four distinct names.
        Demo.Inventory.AddItem(Demo.FirstAid);
        var food = new GameObject("Food").AddComponent<Food>();
        food.Name = "Food";
        Demo.Inventory.AddItem(food);
        var extra = new GameObject("Extra").AddComponent<Key>();
        extra.Name = "Extra";
        Demo.Inventory.AddItem(extra);
        Assert.Equal(3, food.Slot.Id);
        // The rejected item keeps this state: still active and with a null Slot.
        Assert.True(extra.gameObject.activeSelf && extra.Slot == null);

        // Removing an item that is not in this slot returns false and leaves the count at 2.
        Assert.False(Demo.Gem.Slot.Remove(Demo.Axe));
        Assert.Equal(2, Demo.Gem.Slot.Count);

        // The icon's Item is the one a drop acts on; the later drop removes a gem and reactivates
        // OtherGem.
        Demo.Icon.Item = Demo.OtherGem;
        var drag = new PointerEventData { pointerDrag = Demo.Icon.gameObject };
        // OnDrag places the icon at the pointer position set by Engine.MovePointer, here (150,
        // 40).
        Engine.MovePointer(new Vector3(150, 40));
        Demo.Icon.OnDrag(drag);
        Assert.Equal(new Vector3(150, 40), Demo.Icon.transform.position);
        // A drop at (150, 40) removes nothing, so the count stays 2 and OtherGem stays hidden.
        // OnEndDrag then snaps the icon back to its local origin.
        Demo.Panel.OnDrop(drag);
        Demo.Icon.OnEndDrag(drag);
        Assert.Equal(Vector3.zero, Demo.Icon.transform.localPosition);
        Assert.Equal(2, Demo.Gem.Slot.Count);
        Assert.False(Demo.OtherGem.gameObject.activeSelf);

        // At (700, 300) the same drop takes one gem off the stack, leaving count 1, and
        // reactivates OtherGem. This is the only drop that raises -Gem.
        Engine.MovePointer(new Vector3(700, 300));
        Demo.Panel.OnDrop(drag);
        Assert.Equal(1, Demo.Gem.Slot.Count);
        Assert.True(Demo.OtherGem.gameObject.activeSelf);
        Assert.Equal(new[] { "+Gem", "+Gem", "+Axe", "+Axe", "+FirstAid", "+Food", "-Gem" }, events);
    }

    [Fact]
    public void ConsumablesAreUsedUpOtherItemsComeIntoViewAndTheCrateToggles()
    {
        // This Food is never added to the inventory, yet OnUse still destroys it, just as it
        // destroys FirstAid.
        var food = new GameObject("Food").AddComponent<Food>();
        Demo.FirstAid.OnUse();
        food.OnUse();
        // Unity's overloaded == reports destroyed objects as null, which is how both consumables
        // are seen as used up.
        Assert.True(Demo.FirstAid == null && food == null);
        // Axe is added first so that it is hidden; OnUse then reactivates it instead of destroying
        // it.
        Demo.Inventory.AddItem(Demo.Axe);
        Demo.Axe.OnUse();
        Assert.True(Demo.Axe.gameObject.activeSelf);

        // Each OnInteract flips the crate. The first call sets the animator's open bool and the
        // close prompt, and the second reverses both.
        var animator = Demo.Crate.GetComponent<Animator>();
        Demo.Crate.OnInteract();
        Assert.Equal("Press F to close", Demo.Crate.InteractText);
        Assert.True(animator.GetBool("open"));
        Demo.Crate.OnInteract();
        Assert.Equal("Press F to open", Demo.Crate.InteractText);
        Assert.False(animator.GetBool("open"));
    }

    [Fact]
    public void PlatformLoopsThroughItsPointsCarryingOnlyAPlayerOnTop()
    {
        var platform = Demo.Platform.transform;
        // OnTriggerEnter is sent with each collider, but only Rider ends up carried; SideWalker
        // stays at (1.2, 0, 0).
        Demo.Platform.gameObject.SendMessage("OnTriggerEnter", Demo.Rider.GetComponent<Collider>());
        Demo.Platform.gameObject.SendMessage("OnTriggerEnter", Demo.SideWalker.GetComponent<Collider>());
        float farthest = 0;
        // Samples every 0.01 s until 3.9 s. The rider must stay exactly 0.75 above the platform at
        // every step, the farthest x reached must equal PointB's x, and at the end the platform is
        // back between x 0 and 0.2.
        while (Time.time < 3.9f)
        {
            Wait(0.01f);
            farthest = System.Math.Max(farthest, platform.position.x);
            Assert.Equal(platform.position + new Vector3(0, 0.75f, 0), Demo.Rider.transform.position);
        }
        Assert.Equal(Demo.PointB.position.x, farthest);
        Assert.InRange(platform.position.x, 0f, 0.2f);
        Assert.Equal(new Vector3(1.2f, 0, 0), Demo.SideWalker.transform.position);

        // After OnTriggerExit the rider stays where it was left, while the platform keeps moving
        // past x 0.5 within half a second.
        Demo.Platform.gameObject.SendMessage("OnTriggerExit", Demo.Rider.GetComponent<Collider>());
        var left = Demo.Rider.transform.position;
        Wait(0.5f);
        Assert.Equal(left, Demo.Rider.transform.position);
        Assert.True(platform.position.x > 0.5f);
    }
}
