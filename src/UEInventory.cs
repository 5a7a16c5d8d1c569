using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pack of the host: a fixed number of slots, each empty (null) or holding an item.
/// The server fills it slot by slot (SetItem) and resizes it when slots are unlocked.
/// </summary>
public class UEInventory
{
    private IVTR_TYPE mType;
    private List<UEIvtrItem> mItems = new List<UEIvtrItem>();

    public IVTR_TYPE PackType
    {
        get { return mType; }
    }

    public UEInventory(IVTR_TYPE type, int size)
    {
        mType = type;
        Resize(size);
    }

    public int GetSize()
    {
        return mItems.Count;
    }

    /// <summary>
    /// Items past a smaller size are dropped.
    /// </summary>
    public void Resize(int size)
    {
        if (size < 0)
        {
            size = 0;
        }
        while (mItems.Count > size)
        {
            mItems.RemoveAt(mItems.Count - 1);
        }
        while (mItems.Count < size)
        {
            mItems.Add(null);
        }
    }

    /// <summary>
    /// checkSlot logs a slot out of range; either way such a slot gives null.
    /// </summary>
    public UEIvtrItem GetItem(int slot, bool checkSlot = true)
    {
        if (slot < 0 || slot >= mItems.Count)
        {
            if (checkSlot)
            {
                BelraVex.UELogMan.LogError("UEInventory: slot " + slot + " out of pack " + mType, BelraVex.LoggerFile.LF_DEFAULT);
            }
            return null;
        }
        return mItems[slot];
    }

    /// <summary>
    /// Puts item in slot (null empties it); returns the item that was there.
    /// </summary>
    public UEIvtrItem SetItem(int slot, UEIvtrItem item)
    {
        if (slot < 0 || slot >= mItems.Count)
        {
            return null;
        }
        UEIvtrItem old = mItems[slot];
        mItems[slot] = item;
        return old;
    }

    public UEIvtrItem RemoveItem(int slot)
    {
        return SetItem(slot, null);
    }

    public void Clear()
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            mItems[i] = null;
        }
    }

    /// <summary>
    /// Changes the count of the item in slot; a count of 0 or less empties the slot.
    /// </summary>
    public void SetItemCount(int slot, int count)
    {
        UEIvtrItem item = GetItem(slot, false);
        if (item == null)
        {
            return;
        }
        if (count <= 0)
        {
            mItems[slot] = null;
        }
        else
        {
            item.Count = count;
        }
    }

    public void ExchangeItem(int slot1, int slot2)
    {
        if (slot1 < 0 || slot1 >= mItems.Count || slot2 < 0 || slot2 >= mItems.Count)
        {
            return;
        }
        UEIvtrItem tmp = mItems[slot1];
        mItems[slot1] = mItems[slot2];
        mItems[slot2] = tmp;
    }

    public int GetItemTotalNum(uint tid)
    {
        return GetItemNum(tid, true);
    }

    /// <summary>
    /// includeBound false leaves bound items out of the count.
    /// </summary>
    public int GetItemNum(uint tid, bool includeBound)
    {
        int num = 0;
        for (int i = 0; i < mItems.Count; i++)
        {
            UEIvtrItem item = mItems[i];
            if (item != null && item.Tid == tid && (includeBound || !item.IsBind()))
            {
                num += item.Count;
            }
        }
        return num;
    }

    public List<UEIvtrItem> GetAllItemsByTid(uint tid)
    {
        List<UEIvtrItem> ret = new List<UEIvtrItem>();
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] != null && mItems[i].Tid == tid)
            {
                ret.Add(mItems[i]);
            }
        }
        return ret;
    }

    // First slot holding tid, -1 when none
    public int FindItem(uint tid)
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] != null && mItems[i].Tid == tid)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetNonEmptySlotNum()
    {
        int num = 0;
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] != null)
            {
                num++;
            }
        }
        return num;
    }

    public int GetEmptySlotNum()
    {
        return mItems.Count - GetNonEmptySlotNum();
    }

    public void RemoveAllitemNewTag()
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] != null)
            {
                mItems[i].ShowNewTag = false;
            }
        }
    }
}
