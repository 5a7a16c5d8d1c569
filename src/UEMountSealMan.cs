using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mount equipment (seal) upgrade and empower: an upgrade spends the host's mount equipment power
/// (UEHostMount.MountequipPower) as the equipment's MOUNT_EQUIP_UPGRADE_CONFIG asks; empowering
/// uses up bag mount equipment, picked by hand or by quality, for power. Also queues the upgrade
/// effects DlgMountSeal plays.
/// </summary>
public class UEMountSealMan
{
    // Quality filters of the empower dialog, as item qualities
    public enum SelectColor
    {
        Blue = 3,
        Purple = 4,
        Orange = 5,
    }

    public struct UpgradeEffectInfo
    {
        public int mountId;
        public int slotIndex;
    }

    public bool isBlueCheck;
    public bool isPurpleCheck;
    public bool isOrangeCheck;
    public bool NeedPlayEmpowerEffect { get; set; }
    public UpgradeEffectInfo effectInfo;
    public Queue<UpgradeEffectInfo> effectInfoList = new Queue<UpgradeEffectInfo>();
    public List<UEMountMan.MountEquipInPack> mMountEquipInPackList = new List<UEMountMan.MountEquipInPack>();

    public void AddUpgradeEffectInfo(int mountId, int slotIndex)
    {
        UpgradeEffectInfo info = new UpgradeEffectInfo();
        info.mountId = mountId;
        info.slotIndex = slotIndex;
        effectInfoList.Enqueue(info);
    }

    // Whether the equipment has a next level
    public bool CanUpgradeByMountEquipLevel(uint equipTid, bool showTip)
    {
        MOUNT_EQUIP_ESSENCE ess = UEDataUtil.GetMountEquipEssence(equipTid);
        bool can = ess != null && ess.next_level_tid > 0 && ess.level < ess.max_level;
        if (!can && showTip)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_EQUIP_LEVEL_FULL"), DlgTipMan.MessageType.ERROR, false);
        }
        return can;
    }

    /// <summary>
    /// cost is the power the next level needs; true when it has a next level and the host has that
    /// power.
    /// </summary>
    public bool CanUpgradeMountEquip(uint equipTid, out int cost, bool showTip)
    {
        cost = GetUpgradeCost(equipTid);
        if (!CanUpgradeByMountEquipLevel(equipTid, showTip))
        {
            return false;
        }
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null || hostMount.MountequipPower < cost)
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_EQUIP_POWER_LACK"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        return true;
    }

    private static int GetUpgradeCost(uint equipTid)
    {
        MOUNT_EQUIP_ESSENCE ess = UEDataUtil.GetMountEquipEssence(equipTid);
        MOUNT_EQUIP_UPGRADE_CONFIG conf = ess != null ? UEDataUtil.GetMountEquipUpgradeTable((uint)ess.upgrade_id) : null;
        if (conf == null || ess.level < 0 || ess.level >= conf.need_exp.Length)
        {
            return 0;
        }
        return conf.need_exp[ess.level];
    }

    // The power an equipment gives when used up: all it took to reach its level
    private static int GetEmpowerValue(UEIvtrMountEquip equip)
    {
        MOUNT_EQUIP_ESSENCE ess = equip.Essence;
        MOUNT_EQUIP_UPGRADE_CONFIG conf = ess != null ? UEDataUtil.GetMountEquipUpgradeTable((uint)ess.upgrade_id) : null;
        int value = 0;
        for (int i = 0; conf != null && i <= ess.level && i < conf.need_exp.Length; i++)
        {
            value += conf.need_exp[i];
        }
        return value * equip.Count;
    }

    /// <summary>
    /// Lists the bag's mount equipment, lower quality first, none picked.
    /// </summary>
    public void SetMountEquipInPackList()
    {
        mMountEquipInPackList.Clear();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        for (int i = 0; pack != null && i < pack.GetSize(); i++)
        {
            UEIvtrMountEquip equip = pack.GetItem(i, false) as UEIvtrMountEquip;
            if (equip == null)
            {
                continue;
            }
            UEMountMan.MountEquipInPack item = new UEMountMan.MountEquipInPack();
            item.MountEquip = equip;
            item.Index = i;
            int pos = mMountEquipInPackList.Count;
            while (pos > 0 && mMountEquipInPackList[pos - 1].MountEquip.Quality > equip.Quality)
            {
                pos--;
            }
            mMountEquipInPackList.Insert(pos, item);
        }
    }

    /// <summary>
    /// Picks or drops every listed equipment of a quality; the list's first maxLimit entries only.
    /// </summary>
    public void CheckByColor(SelectColor color, bool check, int maxLimit)
    {
        int num = Mathf.Min(maxLimit, mMountEquipInPackList.Count);
        for (int i = 0; i < num; i++)
        {
            if (mMountEquipInPackList[i].MountEquip.Quality == (int)color)
            {
                mMountEquipInPackList[i].isCheck = check;
            }
        }
    }

    public int GetEmpowerNum()
    {
        int num = 0;
        for (int i = 0; i < mMountEquipInPackList.Count; i++)
        {
            if (mMountEquipInPackList[i].isCheck)
            {
                num += GetEmpowerValue(mMountEquipInPackList[i].MountEquip);
            }
        }
        return num;
    }

    /// <summary>
    /// The bag slots of the picked equipment; noRare is false when an orange one is among them,
    /// so the dialog asks first.
    /// </summary>
    public ushort[] GetCmdSlot(out bool noRare)
    {
        noRare = true;
        List<ushort> slots = new List<ushort>();
        for (int i = 0; i < mMountEquipInPackList.Count; i++)
        {
            if (mMountEquipInPackList[i].isCheck)
            {
                slots.Add((ushort)mMountEquipInPackList[i].Index);
                if (mMountEquipInPackList[i].MountEquip.Quality >= (int)SelectColor.Orange)
                {
                    noRare = false;
                }
            }
        }
        return slots.ToArray();
    }

    /// <summary>
    /// The first unlocked mount with an empty slot that bag equipment fits, else the first
    /// unlocked mount; -1 with none.
    /// </summary>
    public int GetFirstCanEquipMountId()
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return -1;
        }
        List<UEHostMount.MountInfo.UnLockMount> lst = hostMount.GetUnlockMountLst();
        for (int i = 0; i < lst.Count; i++)
        {
            if (hostMount.HaveEmptySlotAndCanEquip(lst[i].MountID))
            {
                return lst[i].MountID;
            }
        }
        return lst.Count > 0 ? lst[0].MountID : -1;
    }

    /// <summary>
    /// The first row of the mount list whose mount has an equipment to upgrade or an empty slot to
    /// fill; 0 when none.
    /// </summary>
    public int GetFirstCanDo()
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        UEMountMan mountMan = UEGlobal.GetMountMan();
        if (hostMount == null || mountMan == null)
        {
            return 0;
        }
        for (int i = 0; i < mountMan.cellData.Count; i++)
        {
            int id = mountMan.cellData[i].mountID;
            if (hostMount.HaveMountEquipCanUpgrade(id) || hostMount.HaveEmptySlotAndCanEquip(id))
            {
                return i;
            }
        }
        return 0;
    }
}
