/*
 * Wraps a mount equipment item around its MOUNT_EQUIP_ESSENCE, looked up by tid, and exposes a few
 * essence fields; Clone copies through the copy constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// A mount equipment (seal) item, from a MOUNT_EQUIP_ESSENCE.
/// </summary>
public class UEIvtrMountEquip : UEIvtrItem
{
    private MOUNT_EQUIP_ESSENCE mEssence;

    public MOUNT_EQUIP_ESSENCE Essence
    {
        get { return mEssence; }
    }

    public int add_on_id
    {
        // These read 0 when no essence was found for the tid.
        get { return mEssence != null ? mEssence.add_on_id : 0; }
    }

    public int level
    {
        get { return mEssence != null ? mEssence.level : 0; }
    }

    public int slotMaxQuality
    {
        get { return mEssence != null ? mEssence.slot_max_quality : 0; }
    }

    public UEIvtrMountEquip(uint tid, uint expire) : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_MOUNTEQUIP;
        DATA_TYPE dt;
        mEssence = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_ESSENCE, out dt) as MOUNT_EQUIP_ESSENCE;
        // Without an essence, the common item data and Name are left unset.
        if (mEssence != null)
        {
            InitItemCommonData(mEssence.item_prop);
            Name = mEssence.name;
        }
    }

    public UEIvtrMountEquip(UEIvtrMountEquip other) : base(other)
    {
        // The copy takes the same essence as the source.
        mEssence = other.mEssence;
    }

    public override UEIvtrItem Clone()
    {
        return new UEIvtrMountEquip(this);
    }
}
