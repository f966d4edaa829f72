/*
 * A numbered inventory slot that holds a stack of items, where only the top item is read, matched
 * or removed. Items count as stackable when their Name matches, and adding an item records this
 * slot on that item.
 */
using System.Collections;
using System.Collections.Generic;
#region ITEM SLOT

public class InventorySlot
{
    public InventorySlot(int id)
    {
        mId = id;
    }

    public int Id
    {
        get
        {
            return mId;
        }
    }

    /// <summary>
    /// The item is pushed whatever its name; IsStackable is a separate check.
    /// </summary>
    public void AddItem(InventoryItemBase item)
    {
        item.Slot = this;
        mItemStack.Push(item);
    }

    public InventoryItemBase FirstItem
    {
        get
        {
            if (IsEmpty)
            {
                return null;
            }
            return mItemStack.Peek();
        }
    }

    /// <summary>
    /// An empty slot returns false, so the first item of a kind needs an empty slot rather than a
    /// stack match.
    /// </summary>
    public bool IsStackable(InventoryItemBase item)
    {
        if (IsEmpty)
        {
            return false;
        }

        if (mItemStack.Peek().Name == item.Name)
        {
            return true;
        }

        return false;
    }

    public bool IsEmpty
    {
        get
        {
            return Count == 0;
        }
    }

    public int Count
    {
        get
        {
            return mItemStack.Count;
        }
    }

    /// <summary>
    /// The match is by name, not by reference: the top item is popped even when it is a different
    /// object with the same name. The method returns false when the slot is empty or the names
    /// differ.
    /// </summary>
    public bool Remove(InventoryItemBase item)
    {
        if (IsEmpty)
        {
            return false;
        }
        if (mItemStack.Peek().Name == item.Name)
        {
            mItemStack.Pop();
            return true;
        }

        return false;
    }


    private int mId;
    private Stack<InventoryItemBase> mItemStack = new Stack<InventoryItemBase>();
}

#endregion
