using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// An inventory item: its template (essence) data, count, expire date, bind state and the detail
/// data the server sends with it. CreateItem picks the class from the essence record's type.
/// </summary>
public class UEIvtrItem
{
    private uint mTid;
    private uint mExpireDate;
    private ITEM_PROP mItemProp;
    private byte[] mDetailData = null;
    private string mInfoMD5 = string.Empty;

    public IVTR_ITEMCLASS ClassID { get; set; }
    public string Name { get; set; }
    public int Count { get; set; }
    public uint BindState { get; set; }
    public bool ShowNewTag { get; set; }
    // Set while the server holds the item (trade, auction); a frozen item can't be used
    public bool Frozen { get; set; }

    public uint Tid
    {
        get { return mTid; }
    }

    public uint ExpireDate
    {
        get { return mExpireDate; }
    }

    public int Quality
    {
        get { return mItemProp.item_quality; }
    }

    public uint ProcType
    {
        get { return mItemProp.proc_type; }
    }

    public UEIvtrItem(uint tid, uint expire)
    {
        mTid = tid;
        mExpireDate = expire;
        Count = 1;
        Name = string.Empty;
        ClassID = IVTR_ITEMCLASS.ICID_COMMON;
    }

    public UEIvtrItem(UEIvtrItem other)
    {
        mTid = other.mTid;
        mExpireDate = other.mExpireDate;
        mItemProp = other.mItemProp;
        mDetailData = other.mDetailData;
        mInfoMD5 = other.mInfoMD5;
        ClassID = other.ClassID;
        Name = other.Name;
        Count = other.Count;
        BindState = other.BindState;
        ShowNewTag = other.ShowNewTag;
        Frozen = other.Frozen;
    }

    /// <summary>
    /// Creates the item of the class that fits tid's essence record; null when there is no record.
    /// detail is the item's detail data from the server, if any.
    /// </summary>
    public static UEIvtrItem CreateItem(uint tid, uint expire, int count, byte[] detail = null)
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        if (tid == 0 || dataMan == null)
        {
            return null;
        }
        DATA_TYPE dt;
        DATA_ESSENCE essence = dataMan.GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as DATA_ESSENCE;
        if (essence == null)
        {
            return null;
        }

        UEIvtrItem item = null;
        if (essence is EQUIPMENT_ESSENCE)
        {
            item = new UEIvtrEquip(tid, expire);
        }
        else if (essence is MOUNT_EQUIP_ESSENCE)
        {
            item = new UEIvtrMountEquip(tid, expire);
        }
        else if (essence is ENHANCE_ITEM_ESSENCE)
        {
            item = new UEIvtrEnhanceMaterial(tid, expire);
        }
        else
        {
            item = new UEIvtrItem(tid, expire);
            item.ClassID = GetItemClass(essence);
            item.InitItemCommonData(essence.item_prop);
            item.Name = essence.name;
        }

        item.Count = count;
        if (detail != null)
        {
            item.SetItemInfo(detail);
        }
        return item;
    }

    private static IVTR_ITEMCLASS GetItemClass(DATA_ESSENCE essence)
    {
        if (essence is GEM_ESSENCE)
            return IVTR_ITEMCLASS.ICID_GEM;
        if (essence is GIFT_BAG_ESSENCE)
            return IVTR_ITEMCLASS.ICID_GIFTBAG;
        if (essence is SERVANT_STONE_ESSENCE)
            return IVTR_ITEMCLASS.ICID_SERVANTSTONE;
        if (essence is EQUIP_MATERIAL_ESSENCE)
            return IVTR_ITEMCLASS.ICID_EQUIPMATERIAL;
        if (essence is MINION_MATERIAL_ESSENCE)
            return IVTR_ITEMCLASS.ICID_MINIONMATERIAL;
        if (essence is COMMON_MATERIAL_ESSENCE || essence is LUCKY_STONE_ESSENCE)
            return IVTR_ITEMCLASS.ICID_MATERIAL;
        return IVTR_ITEMCLASS.ICID_COMMON;
    }

    public virtual UEIvtrItem Clone()
    {
        return new UEIvtrItem(this);
    }

    public void InitItemCommonData(ITEM_PROP prop)
    {
        mItemProp = prop;
    }

    /// <summary>
    /// Re-reads the template data (name and common props) from the local config data.
    /// </summary>
    public void GetDetailDataFromLocal()
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null)
        {
            return;
        }
        DATA_TYPE dt;
        DATA_ESSENCE essence = dataMan.GetData(mTid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as DATA_ESSENCE;
        if (essence != null)
        {
            InitItemCommonData(essence.item_prop);
            Name = essence.name;
        }
    }

    /// <summary>
    /// Keeps the detail data the server sends with the item; subclasses read their part of it.
    /// </summary>
    public virtual void SetItemInfo(byte[] content)
    {
        mDetailData = content;
    }

    /// <summary>
    /// A digest of tid, bind state and detail data, so two links to the same item compare equal.
    /// </summary>
    public void UpdateInfoMD5()
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        bw.Write(mTid);
        bw.Write(BindState);
        if (mDetailData != null)
        {
            bw.Write(mDetailData);
        }
        bw.Flush();
        byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(ms.ToArray());
        mInfoMD5 = BitConverter.ToString(hash).Replace("-", "");
    }

    public string GetInfoMD5()
    {
        return mInfoMD5;
    }

    public bool IsBind()
    {
        return (BindState & UEIvtrDef.STATE_BIND) != 0;
    }

    public virtual bool IsEquipment()
    {
        return false;
    }

    // Bound, frozen and time-limited items can't be sent by mail
    public bool CanBeMailed()
    {
        return !IsBind() && !Frozen && mExpireDate == 0;
    }

    public string GetIconName()
    {
        return UIUtility.GetIconName(mItemProp.icon_path);
    }

    public uint GetLevelPathId()
    {
        return mItemProp.icon_path;
    }

    public string GetDropModel()
    {
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null || mItemProp.drop_model == 0)
        {
            return string.Empty;
        }
        return dataMan.GetPathByID(mItemProp.drop_model);
    }

    public virtual string GetNameWithColor()
    {
        return UEUtility.GetQualityColorStr(Quality) + Name + "[-]";
    }

    // The name as a chat link shows it: in brackets
    public string GetLinkName()
    {
        return "[" + Name + "]";
    }

    public string GetLinkNameWithColor()
    {
        return UEUtility.GetQualityColorStr(Quality) + "[" + Name + "][-]";
    }

    /// <summary>
    /// Asks the server to use the item in slot of pack. Frozen items are not used.
    /// </summary>
    public virtual void Use(IVTR_TYPE pack, int slot)
    {
        if (Frozen || Count <= 0)
        {
            return;
        }
        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return;
        }
        UEGSC2SUseItem cmd = new UEGSC2SUseItem();
        cmd.where = (byte)pack;
        cmd.index = (short)slot;
        cmd.tid = mTid;
        session.SendGameData(cmd);
    }
}
