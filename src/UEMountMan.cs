/*
 * Builds the mount dialogs' view data from UEHostMount, the config tables and the host's normal
 * bag, and keeps it in public lists. The dialogs read a list after calling the matching Set or
 * Refresh method. DataRefresh reloads the UI mount rows and rebuilds cellData through CreateCell.
 * SetCellData and SortCellDataForSeal then update or reorder that same list, and
 * GetCellIndexByMountId and GetFirstCanDo index into it, so their results follow the last order
 * applied. The unlock helpers all branch on GetUnLockType, so CanUnlock, GetDes and
 * GetUnlockNumDes agree on what each requirement row index means.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the mount dialogs show of the host's mounts (UEHostMount holds the server's data): the
/// mount list, the star grid of a mount, the unlock requirements, the mount equipment in the bag
/// and whether it fits.
/// </summary>
public class UEMountMan
{
    // How a mount unlocks, first configured kind first (see UEHostMount.CanMountUnlock)
    public enum UnlockType
    {
        /// <summary>
        /// NONE is also what a mount without config gets; CanUnlock then reports zero requirement
        /// rows.
        /// </summary>
        NONE = 0,
        MOUNT_NUM,
        TASK,
        ITEM,
        SERVANT,
    }

    // A servant a mount's unlock needs
    public class ServantRequire
    {
        /// <summary>
        /// The servant's template id copied from unlock_req_servant_tid; level and star are the
        /// minimums GetUnlockNumDes checks against the servant's Level and StarNum.
        /// </summary>
        public uint id;
        public uint level;
        public uint star;
    }

    // A mount equipment of the normal bag and its slot
    public class MountEquipInPack
    {
        public UEIvtrMountEquip MountEquip;
        /// <summary>
        /// The item's slot in the normal bag, the same index passed to GetItem when the list was
        /// built.
        /// </summary>
        public int Index;
        public bool isCheck;
    }

    /// <summary>
    /// One MountCell per id from UEHostMount.GetAllMountIDs. DataRefresh, SetCellData(true) and
    /// SortCellDataForSeal replace the list instance rather than clearing it, so a reference held
    /// to the old list goes stale.
    /// </summary>
    public List<MountCell> cellData = new List<MountCell>();
    /// <summary>
    /// Filled by SetCellStarInfo, one cell per attribute of the mount's current stage config.
    /// </summary>
    public List<MountStarCell> mStarsCells = new List<MountStarCell>();
    /// <summary>
    /// The UI mount rows. Init does not clear them, and GetMountXmlData loads them on demand when
    /// the list is empty.
    /// </summary>
    public List<UIDataMount> mMountXmlData = new List<UIDataMount>();
    public List<MountEquipInPack> mMountEquipInPackList = new List<MountEquipInPack>();
    /// <summary>
    /// Formatted attribute texts built by SetMountEquipProp.
    /// </summary>
    public List<string> ShowPropsList = new List<string>();
    /// <summary>
    /// Filled by CanUnlock, and only for mounts whose unlock kind is SERVANT.
    /// </summary>
    public List<ServantRequire> ServantData = new List<ServantRequire>();

    /// <summary>
    /// Clears the per-dialog lists but keeps the cached UI rows; always returns true.
    /// </summary>
    public bool Init()
    {
        cellData.Clear();
        mStarsCells.Clear();
        mMountEquipInPackList.Clear();
        ShowPropsList.Clear();
        ServantData.Clear();
        return true;
    }

    /// <summary>
    /// Re-reads the mount rows of the UI data and rebuilds the list.
    /// </summary>
    public void DataRefresh()
    {
        // Clearing first keeps rows from doubling; a null list from UIDataUtil leaves it empty,
        // and GetMountXmlData will retry the load on its next lookup.
        mMountXmlData.Clear();
        List<UIDataMount> lst = UIDataUtil.GetLstMount();
        if (lst != null)
        {
            mMountXmlData.AddRange(lst);
        }
        // The cell list comes from the host mount's ids, not from the UI rows loaded above.
        cellData = GetMountCellData();
    }

    /// <summary>
    /// One row a mount, in UI data order: unlocked mounts with their stage, the ridden-out one
    /// marked active.
    /// </summary>
    public List<MountCell> GetMountCellData()
    {
        // An empty list when there is no host mount, so callers can loop over it without a null
        // check.
        List<MountCell> lst = new List<MountCell>();
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return lst;
        }
        List<int> ids = hostMount.GetAllMountIDs();
        for (int i = 0; i < ids.Count; i++)
        {
            lst.Add(CreateCell(hostMount, ids[i]));
        }
        return lst;
    }

    /// <summary>
    /// A mount without unlock info is locked. Its level, isMaxStage and isActive then keep
    /// MountCell's defaults, while name, time-limit state and slot qualities are filled either way.
    /// </summary>
    private MountCell CreateCell(UEHostMount hostMount, int mountID)
    {
        MountCell cell = new MountCell();
        cell.mountID = mountID;
        cell.name = hostMount.GetCellName(mountID);
        UEHostMount.MountInfo.UnLockMount info = hostMount.GetUnlockMountInfo(mountID);
        cell.islock = info == null;
        cell.isTimeActive = hostMount.BeInTimeLimitActiveState(mountID);
        if (info != null)
        {
            cell.level = info.MountLevel;
            // Max needs both the top stage and full stars; e.g. a mount at level 5 of 5 with one
            // star row short is not max.
            cell.isMaxStage = hostMount.GetMountMaxStage(mountID) == info.MountLevel && hostMount.IsMountStarFull(info);
            // ActiveMount is a uint, so the id is cast before comparing.
            cell.isActive = (uint)mountID == hostMount.ActiveMount;
        }
        cell.mount_slot = hostMount.GetMountEquipSlotQuilty(mountID, false);
        return cell;
    }

    /// <summary>
    /// Updates each row's active mark; resort also rebuilds the list.
    /// </summary>
    public void SetCellData(bool resort)
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return;
        }
        // An empty list is rebuilt too, so a first call without resort still yields rows.
        if (resort || cellData.Count == 0)
        {
            cellData = GetMountCellData();
            return;
        }
        for (int i = 0; i < cellData.Count; i++)
        {
            // Locked rows are never marked active, matching CreateCell. Name, level and lock state
            // are not refreshed here; that takes resort.
            cellData[i].isActive = !cellData[i].islock && (uint)cellData[i].mountID == hostMount.ActiveMount;
            cellData[i].isTimeActive = hostMount.BeInTimeLimitActiveState(cellData[i].mountID);
        }
    }

    /// <summary>
    /// The seal pages list unlocked mounts first, higher stages first; the rest keep their order.
    /// </summary>
    public void SortCellDataForSeal()
    {
        List<MountCell> unlocked = new List<MountCell>();
        List<MountCell> locked = new List<MountCell>();
        for (int i = 0; i < cellData.Count; i++)
        {
            if (cellData[i].islock)
                locked.Add(cellData[i]);
            else
                unlocked.Add(cellData[i]);
        }
        // Stable: equal stages keep their list order
        List<MountCell> sorted = new List<MountCell>();
        // Each pass takes the highest level left. Levels [2,5,3,5] come out 5 (the first one), 5,
        // 3, 2, because only a strictly greater level replaces best.
        while (unlocked.Count > 0)
        {
            int best = 0;
            for (int i = 1; i < unlocked.Count; i++)
            {
                if (unlocked[i].level > unlocked[best].level)
                {
                    best = i;
                }
            }
            sorted.Add(unlocked[best]);
            unlocked.RemoveAt(best);
        }
        // Locked rows follow in the order they had before sorting.
        sorted.AddRange(locked);
        cellData = sorted;
    }

    // -1 when the mount isn't in the list
    public int GetCellIndexByMountId(int mountID)
    {
        // The index refers to cellData's current order, so it changes after SortCellDataForSeal or
        // a resort.
        for (int i = 0; i < cellData.Count; i++)
        {
            if (cellData[i].mountID == mountID)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The first row whose mount can be unlocked, upgraded or broken through; 0 when none.
    /// </summary>
    public int GetFirstCanDo()
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return 0;
        }
        // Checks rows in current order, testing unlock, then upgrade, then breakthrough. An empty
        // list, or one where no row qualifies, falls back to index 0.
        for (int i = 0; i < cellData.Count; i++)
        {
            int id = cellData[i].mountID;
            if (hostMount.CanMountUnlock(id) || hostMount.CanMountBeUpgraded(id)
                || hostMount.CheckCanMountBreak(id) == UEHostMount.MountCheckResult.MCR_SUCCESS)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// The star grid of a mount at its stage: one row an attribute.
    /// </summary>
    public void SetCellStarInfo(int mountID)
    {
        // Cleared first, so every early return below leaves an empty grid.
        mStarsCells.Clear();
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return;
        }
        UEHostMount.MountInfo.UnLockMount info = hostMount.GetUnlockMountInfo(mountID);
        // A locked mount shows the stage 1 grid, and all its stars read 0 because there is no
        // unlock info.
        int stage = info != null ? info.MountLevel : 1;
        // A stage of 0 or below gives no config and so no rows.
        MOUNT_STAGE_CONFIG conf = stage > 0 ? hostMount.GetMountStageConfigByLevel(mountID, stage) : null;
        if (conf == null)
        {
            return;
        }
        // a closed row's star is the stage that opens it (DlgMountStarCell shows it so)
        List<Mount_UnActiveInfo> opening = hostMount.GetUnActiveList(mountID);
        for (int i = 0; i < conf.attrs.Length; i++)
        {
            MountStarCell cell = new MountStarCell();
            cell.index = i;
            // A row is open at this stage when is_open_attr is above 0; only closed rows look up
            // their opening stage.
            cell.isActive = conf.attrs[i].is_open_attr > 0;
            // A missing star array, or a row beyond its length, counts as 0 stars.
            cell.star = info != null && info.MountStarLevels != null && i < info.MountStarLevels.Length ? info.MountStarLevels[i] : 0;
            // If several entries share this index, the last one sets the star.
            for (int j = 0; !cell.isActive && opening != null && j < opening.Count; j++)
            {
                if (opening[j].index == i)
                {
                    cell.star = opening[j].activeStage;
                }
            }
            cell.addvalue = conf.attrs[i].incr_attr_each_up;
            // For example, base 100 with 20 per star at star 3 gives value 160. For a closed row,
            // star is its opening stage.
            cell.value = conf.attrs[i].attr_base + conf.attrs[i].incr_attr_each_up * cell.star;
            mStarsCells.Add(cell);
        }
    }

    /// <summary>
    /// The attribute texts the mount's worn equipment adds, merged by type.
    /// </summary>
    public void SetMountEquipProp(int mountID)
    {
        // Cleared first, so a missing host mount or slot array leaves no texts.
        ShowPropsList.Clear();
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null)
        {
            return;
        }
        int[] equips = hostMount.GetALLMountEquipIdInSlot(mountID);
        if (equips == null)
        {
            return;
        }
        List<uint> packs = new List<uint>();
        for (int i = 0; i < equips.Length; i++)
        {
            // Empty slots (id 0 or less) and equipment without an addon pack are skipped.
            MOUNT_EQUIP_ESSENCE ess = equips[i] > 0 ? UEDataUtil.GetMountEquipEssence((uint)equips[i]) : null;
            if (ess != null && ess.add_on_id > 0)
            {
                packs.Add((uint)ess.add_on_id);
            }
        }
        // One entry comes back per merged prop, each turned into one text line below.
        List<UEIvtrEquip.AddonProp> props = UEGlobal.GetAddonPropsMergedByAddonPackIDs(packs);
        for (int i = 0; i < props.Count; i++)
        {
            // Integer props show as they are. Float props are fractions shown as a percent with up
            // to two decimals, e.g. 0.125 gives 12.5%.
            string value = props[i].isInt ? props[i].intValue.ToString() : (props[i].floatValue * 100).ToString("0.##") + "%";
            // The string key is MOUNT_EQUIP_PROP_ plus the prop type, with the value formatted
            // into its {0} slot.
            ShowPropsList.Add(string.Format(UEGlobal.GetString("MOUNT_EQUIP_PROP_" + props[i].type), value));
        }
    }

    /// <summary>
    /// The mount equipment of the normal bag that fits the mount's slot (slot -1: any slot).
    /// </summary>
    public void SetMountEquipInPackList(int mountID, int slot)
    {
        mMountEquipInPackList.Clear();
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (pack == null)
        {
            return;
        }
        // Visits every bag slot; empty slots and other item kinds fail the cast and are skipped.
        // Tips stay off, so building the list shows no notices.
        for (int i = 0; i < pack.GetSize(); i++)
        {
            UEIvtrMountEquip equip = pack.GetItem(i, false) as UEIvtrMountEquip;
            if (equip != null && CanEquipInMount(mountID, (int)equip.Tid, slot, false))
            {
                MountEquipInPack item = new MountEquipInPack();
                item.MountEquip = equip;
                item.Index = i;
                mMountEquipInPackList.Add(item);
            }
        }
    }

    /// <summary>
    /// A mount equipment fits an unlocked mount whose stage reached its limit level, in a slot
    /// whose quality is not below the equipment's.
    /// </summary>
    public bool CanEquipInMount(int mountID, int equipTid, int slot, bool showTip)
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        MOUNT_EQUIP_ESSENCE ess = UEDataUtil.GetMountEquipEssence((uint)equipTid);
        if (hostMount == null || ess == null)
        {
            return false;
        }
        UEHostMount.MountInfo.UnLockMount info = hostMount.GetUnlockMountInfo(mountID);
        // The checks run in order: locked, stage, slot quality. The first failure sets the tip
        // key, and the result is true only when none failed.
        string tip = null;
        if (info == null)
        {
            tip = "MOUNT_EQUIP_MOUNT_LOCKED";
        }
        else if (info.MountLevel < ess.limit_level)
        {
            tip = "MOUNT_EQUIP_STAGE_LOW";
        }
        else if (slot >= 0)
        {
            List<uint> qualities = hostMount.GetMountEquipSlotQuilty(mountID, false);
            // A slot index past the quality list also fails. E.g. with qualities [2,3], equipment
            // of quality 3 fits slot 1 but not slot 0.
            if (slot >= qualities.Count || qualities[slot] < (uint)ess.item_prop.item_quality)
            {
                tip = "MOUNT_EQUIP_SLOT_QUALITY_LOW";
            }
        }
        // Notices appear only when showTip is set, so the list-building calls stay silent.
        if (tip != null && showTip)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString(tip), DlgTipMan.MessageType.ERROR, false);
        }
        return tip == null;
    }

    /// <summary>
    /// Whether the mount's equipment slots are open to the host (mount unlocked, level reached) and,
    /// with needItem, some equipment of the bag fits the mount.
    /// </summary>
    public bool CanEquipInMountAboutSlot(int mountID, bool showTip, bool needItem = true)
    {
        UEHostMount hostMount = UEGlobal.GetHostMount();
        // A locked mount fails without any tip.
        if (hostMount == null || hostMount.GetUnlockMountInfo(mountID) == null)
        {
            return false;
        }
        SPECIAL_ID_CONFIG sc = UEDataUtil.GetSpecialIDConfig();
        // Without the special config, the player level check is skipped.
        if (sc != null && UEGlobal.GetHostPlayerLevel() < sc.mount_equip_unlock_level)
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_EQUIP_UNLOCK_LEVEL"), sc.mount_equip_unlock_level), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        // With needItem false, the answer rests on the mount and level checks alone.
        if (!needItem)
        {
            return true;
        }
        UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        // Stops at the first bag item that fits some slot; no bag counts as nothing fitting.
        for (int i = 0; pack != null && i < pack.GetSize(); i++)
        {
            UEIvtrMountEquip equip = pack.GetItem(i, false) as UEIvtrMountEquip;
            if (equip != null && CanEquipInMount(mountID, (int)equip.Tid, -1, false))
            {
                return true;
            }
        }
        if (showTip)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_EQUIP_NONE_FIT"), DlgTipMan.MessageType.ERROR, false);
        }
        return false;
    }

    /// <summary>
    /// Whether the mount can be unlocked now; num is the number of its requirement rows.
    /// Also fills ServantData with the servants it needs.
    /// </summary>
    public bool CanUnlock(int mountID, out int num)
    {
        // num and ServantData are reset first, so a failed lookup leaves both empty.
        num = 0;
        ServantData.Clear();
        MOUNT_CONFIG conf = UEDataUtil.GetMountConfig((uint)mountID);
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (conf == null || hostMount == null)
        {
            return false;
        }
        // Only the kind GetUnLockType picks is counted, so num matches the row indices GetDes and
        // GetUnlockNumDes use; NONE leaves num at 0.
        switch (GetUnLockType(mountID))
        {
            case UnlockType.MOUNT_NUM:
                num = 1;
                break;
            case UnlockType.TASK:
                // Counts the configured task ids, so num is 0, 1 or 2.
                num = (conf.unlock_req_mount_task_id1 > 0 ? 1 : 0) + (conf.unlock_req_mount_task_id2 > 0 ? 1 : 0);
                break;
            case UnlockType.ITEM:
                for (int i = 0; i < conf.unlock_req_item.Length; i++)
                {
                    if (conf.unlock_req_item[i].unlock_req_item_tid > 0)
                        num++;
                }
                break;
            case UnlockType.SERVANT:
                for (int i = 0; i < conf.unlock_req_servant.Length; i++)
                {
                    if (conf.unlock_req_servant[i].unlock_req_servant_tid > 0)
                    {
                        ServantRequire req = new ServantRequire();
                        req.id = conf.unlock_req_servant[i].unlock_req_servant_tid;
                        req.level = conf.unlock_req_servant[i].unlock_req_servant_level;
                        req.star = conf.unlock_req_servant[i].unlock_req_servant_star;
                        ServantData.Add(req);
                    }
                }
                num = ServantData.Count;
                break;
        }
        // The answer comes from UEHostMount alone; the counting above only feeds the display.
        return hostMount.CanMountUnlock(mountID);
    }

    /// <summary>
    /// Kinds are tried in a fixed order: mount count, tasks, items, servants. The first one
    /// configured wins, so a mount with both tasks and items counts as TASK.
    /// </summary>
    public UnlockType GetUnLockType(int mountID)
    {
        MOUNT_CONFIG conf = UEDataUtil.GetMountConfig((uint)mountID);
        if (conf == null)
            return UnlockType.NONE;
        if (conf.unlock_req_mount_num > 0)
            return UnlockType.MOUNT_NUM;
        if (conf.unlock_req_mount_task_id1 > 0 || conf.unlock_req_mount_task_id2 > 0)
            return UnlockType.TASK;
        if (conf.unlock_req_item[0].unlock_req_item_tid > 0 || conf.unlock_req_item[1].unlock_req_item_tid > 0)
            return UnlockType.ITEM;
        for (int i = 0; i < conf.unlock_req_servant.Length; i++)
        {
            if (conf.unlock_req_servant[i].unlock_req_servant_tid > 0)
                return UnlockType.SERVANT;
        }
        return UnlockType.NONE;
    }

    /// <summary>
    /// The text of requirement row index: the mount's own unlock texts for tasks, else the
    /// mount count, item or servant asked for.
    /// </summary>
    public string GetDes(int mountID, int index)
    {
        MOUNT_CONFIG conf = UEDataUtil.GetMountConfig((uint)mountID);
        if (conf == null)
            return string.Empty;
        switch (GetUnLockType(mountID))
        {
            case UnlockType.MOUNT_NUM:
                return string.Format(UEGlobal.GetString("MOUNT_UNLOCK_MOUNT_NUM"), conf.unlock_req_mount_num);
            case UnlockType.TASK:
                // Task texts come from the UI data row, not the config; index 0 and 1 pick the
                // first two, and any higher index gets unlockDes3.
                UIDataMount data = GetMountXmlData(mountID);
                if (data == null)
                    return string.Empty;
                return index == 0 ? data.unlockDes1 : (index == 1 ? data.unlockDes2 : data.unlockDes3);
            case UnlockType.ITEM:
                if (index >= 0 && index < conf.unlock_req_item.Length)
                    return UEDataUtil.GetItemName(conf.unlock_req_item[index].unlock_req_item_tid);
                break;
            case UnlockType.SERVANT:
                if (index >= 0 && index < conf.unlock_req_servant.Length)
                {
                    DATA_TYPE dt;
                    // Looks the servant up in the config space; a result that is not a
                    // SERVANT_CONFIG gives an empty name.
                    SERVANT_CONFIG sc = UEGlobal.GetDataMan().GetData(conf.unlock_req_servant[index].unlock_req_servant_tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as SERVANT_CONFIG;
                    return sc != null ? sc.name : string.Empty;
                }
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// "have/need" of requirement row index.
    /// </summary>
    public string GetUnlockNumDes(int mountID, int index)
    {
        MOUNT_CONFIG conf = UEDataUtil.GetMountConfig((uint)mountID);
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (conf == null || hostMount == null)
            return string.Empty;
        int have = 0;
        // need starts at 1, so kinds that don't set it, servants and NONE, show have out of 1.
        int need = 1;
        switch (GetUnLockType(mountID))
        {
            case UnlockType.MOUNT_NUM:
                have = hostMount.GetCanMountNum();
                need = (int)conf.unlock_req_mount_num;
                break;
            case UnlockType.TASK:
                // Index 0 reads task 1 and any other index reads task 2.
                uint task = index == 0 ? conf.unlock_req_mount_task_id1 : conf.unlock_req_mount_task_id2;
                uint times = index == 0 ? conf.unlock_req_mount_task_finish_times1 : conf.unlock_req_mount_task_finish_times2;
                UEHostTask hostTask = UEGlobal.GetHostTaskMan();
                // A finish count of 0 still needs 1. The row is all or nothing: have equals need
                // once IsTaskComplete holds, else 0, e.g. 3 finishes done shows 3/3.
                need = (int)Math.Max(times, 1);
                have = hostTask != null && hostTask.IsTaskComplete(task, (int)times) ? need : 0;
                break;
            case UnlockType.ITEM:
                if (index < 0 || index >= conf.unlock_req_item.Length)
                    return string.Empty;
                UEHostPackSet packSet = UEGlobal.GetHostPackSet();
                have = packSet != null ? packSet.GetItemNum(conf.unlock_req_item[index].unlock_req_item_tid, true) : 0;
                need = (int)conf.unlock_req_item[index].unlock_req_item_num;
                break;
            case UnlockType.SERVANT:
                if (index < 0 || index >= conf.unlock_req_servant.Length)
                    return string.Empty;
                UEHostServant hostServant = UEGlobal.GetHostServant();
                UEHostServant.ServantItem servant = hostServant != null ? hostServant.GetServantItem(conf.unlock_req_servant[index].unlock_req_servant_tid) : null;
                // The servant must meet both the level and the star minimum to count as 1.
                have = servant != null && servant.Level >= conf.unlock_req_servant[index].unlock_req_servant_level
                    && servant.StarNum >= conf.unlock_req_servant[index].unlock_req_servant_star ? 1 : 0;
                break;
        }
        // have is capped at need, so holding 7 of 5 needed items shows 5/5.
        return Math.Min(have, need) + "/" + need;
    }

    /// <summary>
    /// Loads the UI rows on first use if DataRefresh hasn't filled them; a mount with no row gives
    /// null.
    /// </summary>
    private UIDataMount GetMountXmlData(int mountID)
    {
        if (mMountXmlData.Count == 0)
        {
            List<UIDataMount> lst = UIDataUtil.GetLstMount();
            if (lst != null)
                mMountXmlData.AddRange(lst);
        }
        for (int i = 0; i < mMountXmlData.Count; i++)
        {
            if (mMountXmlData[i].tid == (uint)mountID)
                return mMountXmlData[i];
        }
        return null;
    }
}
