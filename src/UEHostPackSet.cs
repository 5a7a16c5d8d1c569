using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's packs: the normal, equipment-item and minion bags, the worn equipment and the
/// temporary pack. The server sets their sizes and content; ArrangeInventory asks it to sort one.
/// </summary>
public class UEHostPackSet
{
    // Default sizes until the server sends the real ones
    public const int DEFAULT_PACK_SIZE = 50;
    public const int TEMP_PACK_SIZE = 20;
    // Seconds between two arrange requests
    public const float ARRANGE_COOLDOWN = 5.0f;

    private UEInventory[] mPacks = new UEInventory[(int)IVTR_TYPE.IVTR_NUMBER];
    private float mLastArrangeTime = -ARRANGE_COOLDOWN;

    public UEInventory EquipPack
    {
        get { return mPacks[(int)IVTR_TYPE.IVTR_EQUIP_PACK]; }
    }

    public UEInventory Equipment
    {
        get { return mPacks[(int)IVTR_TYPE.IVTR_EQUIPMENT]; }
    }

    public bool Init()
    {
        mPacks[(int)IVTR_TYPE.IVTR_NORMAL_PACK] = new UEInventory(IVTR_TYPE.IVTR_NORMAL_PACK, DEFAULT_PACK_SIZE);
        mPacks[(int)IVTR_TYPE.IVTR_EQUIP_PACK] = new UEInventory(IVTR_TYPE.IVTR_EQUIP_PACK, DEFAULT_PACK_SIZE);
        mPacks[(int)IVTR_TYPE.IVTR_MINION_PACK] = new UEInventory(IVTR_TYPE.IVTR_MINION_PACK, DEFAULT_PACK_SIZE);
        mPacks[(int)IVTR_TYPE.IVTR_EQUIPMENT] = new UEInventory(IVTR_TYPE.IVTR_EQUIPMENT, UEIvtrDef.EQUIP_NUMBER);
        mPacks[(int)IVTR_TYPE.IVTR_TEMPPACK] = new UEInventory(IVTR_TYPE.IVTR_TEMPPACK, TEMP_PACK_SIZE);
        return true;
    }

    public void Release()
    {
        for (int i = 0; i < mPacks.Length; i++)
        {
            mPacks[i] = null;
        }
    }

    public UEInventory GetPack(IVTR_TYPE type)
    {
        int idx = (int)type;
        if (idx < 0 || idx >= mPacks.Length)
        {
            return null;
        }
        return mPacks[idx];
    }

    /// <summary>
    /// The bag an item of tid goes to: equipment and its reinforce stones (DlgEquipReinforce counts
    /// them there) to the equipment bag, servant stones and minion
    /// materials to the minion bag, the rest to the normal bag.
    /// </summary>
    public IVTR_TYPE GetPackType(uint tid)
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null)
        {
            return IVTR_TYPE.IVTR_INVALID;
        }
        DATA_TYPE dt;
        return GetPackType(dataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as DATA_ESSENCE);
    }

    // the bag of an item record; IVTR_INVALID for none
    public static IVTR_TYPE GetPackType(DATA_ESSENCE essence)
    {
        if (essence == null)
        {
            return IVTR_TYPE.IVTR_INVALID;
        }
        if (essence is EQUIPMENT_ESSENCE || essence is ENHANCE_ITEM_ESSENCE)
        {
            return IVTR_TYPE.IVTR_EQUIP_PACK;
        }
        if (essence is SERVANT_STONE_ESSENCE || essence is MINION_MATERIAL_ESSENCE)
        {
            return IVTR_TYPE.IVTR_MINION_PACK;
        }
        return IVTR_TYPE.IVTR_NORMAL_PACK;
    }

    /// <summary>
    /// Count of tid in the three carried bags; includeBound false leaves bound items out.
    /// </summary>
    public int GetItemNum(uint tid, bool includeBound = true)
    {
        int num = 0;
        for (int i = (int)IVTR_TYPE.IVTR_NORMAL_PACK; i <= (int)IVTR_TYPE.IVTR_MINION_PACK; i++)
        {
            if (mPacks[i] != null)
            {
                num += mPacks[i].GetItemNum(tid, includeBound);
            }
        }
        return num;
    }

    /// <summary>
    /// Finds the first carried slot holding tid; type is IVTR_INVALID and index -1 when none.
    /// </summary>
    public void FindItem(uint tid, out IVTR_TYPE type, out int index)
    {
        type = IVTR_TYPE.IVTR_INVALID;
        index = -1;
        for (int i = (int)IVTR_TYPE.IVTR_NORMAL_PACK; i <= (int)IVTR_TYPE.IVTR_MINION_PACK; i++)
        {
            if (mPacks[i] == null)
            {
                continue;
            }
            int slot = mPacks[i].FindItem(tid);
            if (slot >= 0)
            {
                type = (IVTR_TYPE)i;
                index = slot;
                return;
            }
        }
    }

    public bool CheckPackRoom(int normalNum)
    {
        return CheckPackRoom(normalNum, 0, 0, true);
    }

    /// <summary>
    /// Whether each bag has that many empty slots; showNotify tells which is full.
    /// </summary>
    public bool CheckPackRoom(int normalNum, int equipNum, int minionNum, bool showNotify)
    {
        if (!HasRoom(IVTR_TYPE.IVTR_NORMAL_PACK, normalNum, showNotify))
            return false;
        if (!HasRoom(IVTR_TYPE.IVTR_EQUIP_PACK, equipNum, showNotify))
            return false;
        if (!HasRoom(IVTR_TYPE.IVTR_MINION_PACK, minionNum, showNotify))
            return false;
        return true;
    }

    private bool HasRoom(IVTR_TYPE type, int num, bool showNotify)
    {
        if (num <= 0)
        {
            return true;
        }
        UEInventory pack = GetPack(type);
        if (pack != null && pack.GetEmptySlotNum() >= num)
        {
            return true;
        }
        if (showNotify)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("PACK_FULL_" + (int)type), DlgTipMan.MessageType.ERROR, false);
        }
        return false;
    }

    public bool IsArrangeCoolingdown()
    {
        return Time.realtimeSinceStartup - mLastArrangeTime < ARRANGE_COOLDOWN;
    }

    /// <summary>
    /// Asks the server to sort a carried bag, once per cool-down.
    /// </summary>
    public void ArrangeInventory(IVTR_TYPE type)
    {
        if (IsArrangeCoolingdown() || type < IVTR_TYPE.IVTR_NORMAL_PACK || type > IVTR_TYPE.IVTR_MINION_PACK)
        {
            return;
        }
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        UEGSC2SArrangeInventory cmd = new UEGSC2SArrangeInventory();
        cmd.where = (byte)type;
        if (session.SendGameData(cmd))
        {
            mLastArrangeTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Sets a pack's size and content at once (the server's full pack data); slots beyond items
    /// stay empty.
    /// </summary>
    public void ResetPack(IVTR_TYPE type, int size, List<UEIvtrItem> items)
    {
        UEInventory pack = GetPack(type);
        if (pack == null)
        {
            return;
        }
        pack.Resize(size);
        pack.Clear();
        for (int i = 0; items != null && i < items.Count && i < size; i++)
        {
            pack.SetItem(i, items[i]);
        }
    }
}
