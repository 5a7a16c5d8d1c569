/*
 * Keeps the client-side record of the host player's mounts. It holds the permanently unlocked
 * mounts and the time-limited mount entries, and uses them for checks, fight power and riding.
 * Server messages arrive through the OnMsg handlers, which call the Set methods. Those methods
 * merge the data into the two lists held in mInfo, then refresh the UEMountMan cell cache and any
 * open mount dialogs. Query methods combine the cached records with MOUNT_CONFIG and
 * MOUNT_STAGE_CONFIG data. From that they decide star fullness, maximum stage, break and upgrade
 * eligibility, unlock conditions, callable mounts and fight power. A second group sends ride,
 * switch and multi-rider requests after precondition checks, and saves and restores the camera
 * distance through the OrgCarmerDistance field.
 */
#define UNITY_ENGINE
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Owns one MountInfo, created in the constructor and never replaced, so every lookup here is a
/// linear scan of its lists by mount id.
/// </summary>
public class UEHostMount 
{
    /// <summary>
    /// 坐骑信息
    /// </summary>
    public class MountInfo 
    {

        /// <summary>
        /// Entries are mutated in place by the info, break, upgrade and equip handlers, so
        /// references returned by GetUnlockMountInfo stay live; SetMountUnlockInfo re-sorts the
        /// list into the UI mount list order.
        /// </summary>
        public List<UnLockMount> lstUnlockMount = new List<UnLockMount>();//已解锁坐骑

        /// <summary>
        /// Holds at most one entry per MountID, because SetMountTimeLimitActiveInfo replaces an
        /// existing entry with the same id instead of adding a second.
        /// </summary>
        public List<TimeInfo> lstTimeInfo = new List<TimeInfo>();//时装坐骑

        /// <summary>
        /// One record per unlocked mount, keyed by MountID; the three slot arrays are parallel, so
        /// index n in each describes the same equipment slot.
        /// </summary>
        public class UnLockMount
        {//解锁坐骑信息

            public int MountID;
            public int MountLevel;
            /// <summary>
            /// Every handler allocates exactly 8 entries, one per attribute index; IsMountStarFull
            /// treats a value of 10 or more as full for an opened attribute.
            /// </summary>
            public byte[] MountStarLevels;

            /// <summary>
            /// A value of 0 or less marks an empty slot, as HaveEmptySlotAndCanEquip tests with
            /// &lt;= 0 and the unload handler writes 0.
            /// </summary>
            public int[] MountEquipId = new int[3]; //携带坐骑装备id
            /// <summary>
            /// Set to 0 when a record is created, then overwritten by OnMsgMountEquipAllInfo and
            /// OnMsgMountSlotUpgrade; GetActiveMountSlotAddonPercent reads it as the number of
            /// cultivation tiers reached.
            /// </summary>
            public int[] cultivate_num = new int[3];//坐骑装备培养次数；
            /// <summary>
            /// Seeded from the template slot qualities when the record is created, then replaced by
            /// server values; slots beyond the template's slot count keep 0.
            /// </summary>
            public int[] quality = new int[3];//坐骑装备品质

            /// <summary>
            /// Copied from the info, unlock and break messages; a failed break passes the new value
            /// to the dialog's EffectFly.
            /// </summary>
            public int Bless;
        }

        public class TimeInfo
        {//时装坐骑信息
            public uint MountID;
            /// <summary>
            /// A value of 0 in the first entry of a time-limit message triggers the automatic
            /// switch to a callable mount in SetMountTimeLimitActiveInfo; GetActiveTimeStamp also
            /// returns 0 for an id that has no entry.
            /// </summary>
            public uint TimeStamp;
        }
    }

    /// <summary>
    /// The check methods return the first failing reason in their own order; MCR_UNKNOWN covers a
    /// negative stage or missing config data.
    /// </summary>
    public enum MountCheckResult
    {
        MCR_SUCCESS = 0,
        MCR_MONEY_UNENOUGH = 1,
        MCR_ITEM_UNENOUGH = 2,
        MCR_HOST_LEVEL_LOWER = 3,
        MCR_FIGHT_POWER_LOWER = 4,
        MCR_STAR_NO_FULL = 5,
        MCR_MOUNT_LEVEL_TOP = 6,
        MCR_MOUNT_CANNT_BREAK = 7,
        MCR_UNKNOWN = 8,
    }

    public const int MULTIMOUNT_LEADER_POS = 0;
    /// <summary>
    /// Never computed here; it is overwritten with the power field of the equip all-info, equip
    /// upgrade and empower messages.
    /// </summary>
    public uint MountequipPower; //新加的装备战力
    /// <summary>
    /// 当前选中的坐骑
    /// </summary>
    public uint ActiveMount
    {
        get;
        set;
    }

    /// <summary>
    /// 坐骑状态
    /// </summary>
    private MountInfo mInfo;
    /// <summary>
    /// Starts with both lists empty; nothing is loaded until a server message is handled.
    /// </summary>
    public UEHostMount()
    {
        mInfo = new MountInfo();
    }
    /// <summary>
    /// 获取坐骑的印迹名
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public string GetCellName(int mountID)
    {
        List<UIDataMount> mlist = UIDataUtil.GetLstMount();
        for (int i = 0; i < mlist.Count; i++)
        {
            if (mountID == mlist[i].tid)
            {
                return mlist[i].name;
            }
        }
        return string.Empty;
    }

    //是否存在有的坐骑非空闲且可以装备
    public bool isAnyMountHaveEmptySlot()
    {
        List<MountInfo.UnLockMount> mlist = GetUnlockMountLst();
        for (int i = 0; i < mlist.Count; i++)
        {
            if (HaveEmptySlotAndCanEquip(mlist[i].MountID))
                return true;
        }
        return false;
    }

    //是否有可以够升级的坐骑装备
    public bool isAnyMountEquipCanUpgrade()
    {
        List<MountInfo.UnLockMount> mlist = GetUnlockMountLst();
        for (int i = 0; i < mlist.Count; i++)
        {
            if (HaveMountEquipCanUpgrade(mlist[i].MountID))
                return true;
        }
        return false;
    }

    //某坐骑是否有空闲坑且有装备可以装备
    public bool HaveEmptySlotAndCanEquip(int mountId)
    {
        UEMountMan mountMan = UEGlobal.GetMountMan();
        if (mountMan != null)
        {
            MountInfo.UnLockMount info = GetUnlockMountInfo(mountId);
            if (info != null && info.MountEquipId != null)
            {
                int[] mlist = info.MountEquipId;
                for (int i = 0; i < mlist.Length; i++)
                {
                    // The slot test comes first, so the manager is asked only for slots that are
                    // empty.
                    if (mlist[i] <= 0 && mountMan.CanEquipInMountAboutSlot(mountId, false))
                        return true;
                }
            }
        }
        return false;
    }

    //某坐骑是否有坐骑装备可以升级
    public bool HaveMountEquipCanUpgrade(int mountId)
    {
        UEMountSealMan mountSealMan = UEGlobal.GetMountSealMan();
        if (mountSealMan != null)
        {
            MountInfo.UnLockMount info = GetUnlockMountInfo(mountId);
            if (info != null && info.MountEquipId != null)
            {
                int[] mlist = info.MountEquipId;
                for (int i = 0; i < mlist.Length; i++)
                {
                    if (mlist[i] > 0)
                    {
                        int slot = 0;
                        if (mountSealMan.CanUpgradeMountEquip((uint)mlist[i], out slot, false))
                            return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取某个对应坐骑的胚子的装备槽位的品质（坐骑培养 要用 模板的品质，培养后的品质，显示颜色会变）
    /// </summary>
    /// <returns></returns>
    public List<uint> GetMountEquipSlotQuilty(int mountID, bool isFromTemplate = false)
    {
        List<uint > quilties =new List<uint>();

        MountInfo.UnLockMount info = GetUnlockMountInfo(mountID);
        // isFromTemplate is tested last, but a true value still forces the template branch
        // whatever the mount's state.
        if (null == info || !IsMountStarFull(info) || (IsMountStarFull(info) && info.MountLevel != GetMountMaxStage(info.MountID)) || isFromTemplate)
        {
            // Yields an empty list when the mount has no config, and callers treat that as no
            // qualities.
            MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mountID);
            if (null != config)
            {
                for (int i = 0; i < config.mount_slot.Length; i++)
                {
                    quilties.Add(config.mount_slot[i].quality);
                }
            }
        }
        else
        {
            //这个肯定有了
            if (null != info.quality)
            {
                for (int i = 0; i < info.quality.Length; i++)
                {
                    quilties.Add((uint)info.quality[i]);
                }
            }
        }
        return quilties;
    }

    /// <summary>
    /// 获取某个模板的坐骑的实际坐骑槽位镶嵌的装备
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public int[] GetALLMountEquipIdInSlot(int mountID)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(mountID);
        if (null != info)
        {
            return info.MountEquipId;
        }
        return null;
    }

    /// <summary>
    /// 获取某个模板的坐骑的对应位置栏位的镶嵌的装备
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public int GetMountEquipIdBySlotPos(int mountID, int pos)
    {
        int[] ids = GetALLMountEquipIdInSlot(mountID);
        if (null != ids && ids.Length > pos)
        {
            return ids[pos];
        }
        return 0;
    }

    /// <summary>
    /// 设置i坐骑中，镶嵌的装备
    /// </summary>
    /// <param name="mountID"></param>
    /// <param name="Index"></param>
    /// <param name="mountEquipId"></param>
    public void SetMountEquipIdInSlot(int mountID, int Index, int mountEquipId)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(mountID);
        if (null != info)
        {
            for (int i = 0; i < info.MountEquipId.Length; i++)
            {
                if (i == Index)
                {
                    info.MountEquipId[Index] = mountEquipId;
                }
            }
        }
    }

    /// <summary>
    /// 设置i坐骑中，镶嵌的装备；ui请求缓存的设置
    /// </summary>
    /// <param name="mountID"></param>
    /// <param name="Index"></param>
    /// <param name="mountEquipId"></param>
    public void SetMountEquipIdInSlotBoth(int mountID, int Index, int mountEquipId)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(mountID);
        if (null != info)
        {
            for (int i = 0; i < info.MountEquipId.Length; i++)
            {
                if (i == Index)
                {
                    info.MountEquipId[Index] = mountEquipId;
                    break;
                }
            }
        }

        // UI 数据缓存 
        UEMountMan mm = UEGlobal.GetMountMan();
        if (mm != null)
        {
            for (int i = 0; i < mm.cellData.Count; i++)
            {
                // The cell is skipped when its mount_slot list is too short for Index, so a stale
                // cell simply keeps its old values.
                if (mm.cellData[i] != null && mm.cellData[i].mountID == mountID && mm.cellData[i].mount_slot != null && mm.cellData[i].mount_slot.Count > Index)
                {
                    mm.cellData[i].mount_slot[Index] = (uint)mountEquipId;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 处理坐骑信息
    /// </summary>
    /// <param name="cmd"></param>
    public void SetMountInfo(UEGSS2CMountInfo cmd)
    {
        for (int i = 0; i < cmd.num; i++)
        {
            bool IsFind = false;
            for (int j = 0; j < mInfo.lstUnlockMount.Count; j++)
            {
                if (mInfo.lstUnlockMount[j].MountID == cmd.attrs[i].mountID)
                {
                    IsFind = true;
                    mInfo.lstUnlockMount[j].MountID = cmd.attrs[i].mountID;
                    mInfo.lstUnlockMount[j].MountLevel = cmd.attrs[i].mountLevel;

                    // A new array is allocated rather than filled in place, so any code still
                    // holding the old array keeps the old star values.
                    mInfo.lstUnlockMount[j].MountStarLevels = new byte[8];
                    for (int n = 0; n < 8; ++n)
                    {
                        mInfo.lstUnlockMount[j].MountStarLevels[n] = cmd.attrs[i].mountStar[n];
                    }

                    mInfo.lstUnlockMount[j].Bless = cmd.attrs[i].bless;
                    break;
                }
            }

            if (!IsFind)
            {
                MountInfo.UnLockMount m = new MountInfo.UnLockMount();
                m.MountID = cmd.attrs[i].mountID;
                m.MountLevel = cmd.attrs[i].mountLevel;
                m.MountStarLevels = new byte[8];
                for (int n = 0; n < 8; ++n)
                {
                    m.MountStarLevels[n] = cmd.attrs[i].mountStar[n];
                }
                m.Bless = cmd.attrs[i].bless;
                // Passing true selects the template branch; the record is not yet in the list at
                // this point, so the lookup inside would find nothing anyway.
                List<uint> qulity = GetMountEquipSlotQuilty(cmd.attrs[i].mountID, true);

                // Loops over the 3 slots: cultivation is reset to 0, and quality is copied only
                // for slots the template defines.
                for (int j = 0; j < m.cultivate_num.Length; j++)
                {
                    m.cultivate_num[j] = 0;
                    if (null != qulity && qulity.Count > j)
                    {
                        m.quality[j] = (int)qulity[j];
                    }
                }

                mInfo.lstUnlockMount.Add(m);
            }
        }

        // A message with no records but with switch_tid above 0 only updates the dialog's switch
        // button; no page or list refresh happens.
        if (cmd.num == 0 &&  cmd.switch_tid > 0)
        {
            //仅更新坐骑列表按钮
            DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (null != dlgMount)
            {
                dlgMount.UpdateSwitchBtn(cmd.switch_tid);
            }
        }
        else
        {
            //若界面再现，则更新
            DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (null != dlgMount)
            {
                if (dlgMount.IsShow())
                {
                    // On the Break page with a selected mount, that mount's page is re-rendered;
                    // otherwise the scroll list is moved to the cell whose index GetFirstCanDo
                    // returns.
                    if (dlgMount.mNowPage == DlgMount.PageState.Break
                        && dlgMount.mCurSelMountID > 0)
                    {
                        //更新当前页
                        MountInfo.UnLockMount info = GetUnlockMountInfo(dlgMount.mCurSelMountID);
                        dlgMount.UpdatePage(info, 0);
                    }
                    else
                    {
                        //解锁后会有更新 列表
                        int First = UEGlobal.GetMountMan().GetFirstCanDo();
                        // The index from GetFirstCanDo is used directly into cellData, so it must
                        // be a valid cell position.
                        dlgMount.ScrollView.UpdateView(UEGlobal.GetMountMan().cellData[First].mountID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 处理坐骑解锁信息
    /// </summary>
    /// <param name="cmd"></param>
    public void SetMountUnlockInfo(UEGSS2CMountUnlock cmd)
    {
        // 记录未解锁之前，有可用坐骑
        int MountNumBeforUnlock = GetCanMountNum();

        // 解锁坐骑信息，那道列表中去
        MountInfo.UnLockMount m = new MountInfo.UnLockMount();
        m.MountID = cmd.tid;
        m.MountLevel = cmd.level;
        m.MountStarLevels = new byte[8];
        for (int i = 0; i < 8; ++i)
        {
            m.MountStarLevels[i] = cmd.mountStar[i];
        }
        m.Bless = cmd.bless;

        // When the mount is already cached, the new record m is not stored; it is still used for
        // the cell's isMaxStage and for UpdatePage below.
        bool IsFind = false;
        for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
        {
            if (mInfo.lstUnlockMount[i].MountID == cmd.tid)
            {
                IsFind = true;
                break;
            }
        }

        if (!IsFind)
        {
            List<uint> qulity = GetMountEquipSlotQuilty(cmd.tid, true);
            for (int j = 0; j < m.cultivate_num.Length; j++)
            {
                m.cultivate_num[j] = 0;
                if (null != qulity && qulity.Count > j)
                {
                    m.quality[j] = (int)qulity[j];
                }
            }
            mInfo.lstUnlockMount.Add(m);
        }

        // Keeps the unlocked list in the UI mount list order; GetFirstCanBeCalled depends on this
        // order when it picks the first callable mount.
        mInfo.lstUnlockMount.Sort(SortByIndex);

        // 更新选择坐骑列表相关数据
        UEMountMan mm = UEGlobal.GetMountMan();
        if (mm == null)
            return;
        // Only the first cell with the unlocked mount's id is updated; if none matches, the cell
        // cache is left as it was.
        int cellIndex = 0, jlen = mm.cellData.Count;

        for (; cellIndex < jlen; ++cellIndex)
        {
            if (mm.cellData[cellIndex].mountID == cmd.tid)
            {
                mm.cellData[cellIndex].mountID = cmd.tid;
                mm.cellData[cellIndex].islock = false;
                mm.cellData[cellIndex].level = cmd.level;
                // isMaxStage needs both the level to equal the maximum stage and every opened
                // attribute's star to be full.
                mm.cellData[cellIndex].isMaxStage = (GetMountMaxStage(cmd.tid) == cmd.level && IsMountStarFull(m)) ? true : false;
                mm.cellData[cellIndex].isActive = false;
                mm.cellData[cellIndex].name = GetCellName(cmd.tid);

                // 坐骑装备
                mm.cellData[cellIndex].mount_slot = GetMountEquipSlotQuilty(cmd.tid, false);

                break;
            }
        }

        #region UI更新
        // Everything in this block, including setting ActiveMount, runs only when a DlgMount
        // instance exists.
        DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
        if (null != dlgMount)
        {
            // 记录未解锁之前，有可用坐骑
            int MountNumAfterUnlock = GetCanMountNum();
            // Example: no mount was usable before and exactly one is usable now, so the
            // just-unlocked mount becomes ActiveMount; any other before/after pair leaves
            // ActiveMount unchanged.
            if (MountNumBeforUnlock == 0 && MountNumAfterUnlock == 1)
            {
                // 设置为 该出战坐骑 // 新手解锁2朵云之后需要配置一个默认坐骑，发管理服切换协议 PLAYER_STATE_CODE.PS_MOUNT
                UEHostMount hm = UEGlobal.GetHostMount();
                if (null != hm)
                {
                    hm.ActiveMount = (uint)cmd.tid;
                }
            }

            if (null != UEGlobal.GetMountMan())
                UEGlobal.GetMountMan().SetCellStarInfo(cmd.tid);

            dlgMount.UpdatePage(m, 0);
            dlgMount.ShowMsgTip(DlgMount.TipType.Unlock);
            dlgMount.UpdateLeftScroll();
        }

        #endregion
    }

    /// <summary>
    /// 处理限时坐骑信息
    /// </summary>
    /// <param name="cmd"></param>
    public void SetMountTimeLimitActiveInfo(UEGSS2CMount_Time_Limit_Active cmd)
    {
        for (int i = 0; i < cmd.num; i++)
        {
            //填充数据
            MountInfo.TimeInfo m = new MountInfo.TimeInfo();
            m.MountID = cmd.info[i].mountID;
            // The message timestamp is cast to uint before it is stored.
            m.TimeStamp = (uint)cmd.info[i].timeStamp;

            bool IsFind = false;
            for (int j = 0; j < mInfo.lstTimeInfo.Count; j++)
            {
                if (mInfo.lstTimeInfo[j].MountID == m.MountID)
                {
                    mInfo.lstTimeInfo[j] = m;
                    IsFind = true;
                    break;
                }
            }

            if (!IsFind)
            {
                mInfo.lstTimeInfo.Add(m);
            }
        }

        // Only the first entry of the message decides the automatic switch and the mount id passed
        // to SetLimitActiveShow.
        if (cmd.num > 0)
        {
            if (cmd.info[0].timeStamp == 0)
            {
                UEHostMount hostMount = UEGlobal.GetHostMount();
                if (null == hostMount)
                { return; }
                // GetFirstCanBeCalled returns -1 when nothing qualifies, and the > 0 test below
                // also rules out id 0.
                int canbeCalled = GetFirstCanBeCalled();
                //正常解锁 每期时间后 骑可以骑一次软
                if (canbeCalled > 0)
                {
                    if (hostMount.ActiveMount > 0)
                    {
                        // Example: ActiveMount is 5 but mount 5's level is below its unlock_stage,
                        // so a switch is requested to the first callable mount other than 5. When
                        // no mount is active, the switch is requested directly.
                        if (!CanCurMountBeCalled((int)hostMount.ActiveMount))//current can not be ride
                        {
                            hostMount.RequestMount((int)MountAction.ACTIVE_MOUNT, GetFirstCanBeCalled());
                        }
                    }
                    else
                    {
                        hostMount.RequestMount((int)MountAction.ACTIVE_MOUNT, GetFirstCanBeCalled());
                    }
                }
            }
            DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (null != dlgMount)
            {
                dlgMount.UpdateLeftScroll();
                dlgMount.SetLimitActiveShow((int)cmd.info[0].mountID);

            }
        }
    }

    /// <summary>
    /// Returns the stored timestamp for mountID, or 0 when there is no entry; 0 is also what an
    /// inactive entry holds.
    /// </summary>
    public uint GetActiveTimeStamp(uint mountID)
    {
        uint ret = 0;
        for (int j = 0; j < mInfo.lstTimeInfo.Count; j++)
        {
            if (mountID == mInfo.lstTimeInfo[j].MountID)
            {
                ret = mInfo.lstTimeInfo[j].TimeStamp;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// 获取等级信息
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public MOUNT_STAGE_CONFIG GetMountStageConfigByLevel(int mountID, int level)
    {
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mountID);
        if (null == config)
            return null;
        uint mountStageConfigID = config.stage_mount_ids[level - 1];

        return UEDataUtil.GetMountStageConfig(mountStageConfigID);
    }

    /// <summary>
    /// 获取坐骑突破上线
    /// </summary>
    /// <returns></returns>
    public int GetMountMaxStage(int id)
    {
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)id);
        if (null == config)
            return 0;

        int stageConfigNum = config.stage_mount_ids.Length;

        for (int i = 0; i < stageConfigNum; i++)
        {
            if (config.stage_mount_ids[i] == 0)
            {
                return i;
            }
        }
        return stageConfigNum;
    }

    /// <summary>
    /// 获取已经解锁坐骑的数量
    /// </summary>
    /// <returns></returns>
    public int GetUnlockMountCount()
    {
        return mInfo.lstUnlockMount.Count;
    }

    /// <summary>
    /// 获取已经解锁坐骑列表
    /// </summary>
    /// <returns></returns>
    public List<MountInfo.UnLockMount> GetUnlockMountLst()
    {
        return mInfo.lstUnlockMount;
    }

    /// <summary>
    /// 检测是否能突破
    /// </summary>
    /// <param name="mountID"></param>
    /// <param name="stage"></param>
    /// <returns></returns>
    public MountCheckResult CheckMountBreakCondition(int mountID, int stage)
    {
        if (stage < 0)
        {
            return MountCheckResult.MCR_UNKNOWN;
        }

        // A stage of 0 passes the negative check above, but GetMountStageConfigByLevel indexes
        // stage - 1.
        MOUNT_STAGE_CONFIG stageConfig = GetMountStageConfigByLevel(mountID, stage);
        if (null == stageConfig)
            return MountCheckResult.MCR_UNKNOWN;

        if (UEGlobal.GetHostPlayer().Level < stageConfig.break_next_req_level)
        {
            return MountCheckResult.MCR_HOST_LEVEL_LOWER;
        }
        if (!IsHostPowerMeet(stageConfig.break_next_req_power))
        {
            return MountCheckResult.MCR_FIGHT_POWER_LOWER;
        }
        if (!IsHostBindMoneyMeet((int)stageConfig.break_next_need_money))
        {
            return MountCheckResult.MCR_MONEY_UNENOUGH;
        }
        if (!IsHostPackItemMeet(stageConfig.break_next_need_item_id, stageConfig.break_next_need_item_num))
        {
            return MountCheckResult.MCR_ITEM_UNENOUGH;
        }
        return MountCheckResult.MCR_SUCCESS;
    }

    //检测是否能升阶 config =========================================================
    public MountCheckResult CheckMountUpStarCondition(int mountID, int stage)
    {
        if (stage < 0)//上限
        {
            return MountCheckResult.MCR_UNKNOWN;
        }

        MOUNT_STAGE_CONFIG stageConfig = GetMountStageConfigByLevel(mountID, stage);
        if (null == stageConfig)
            return MountCheckResult.MCR_UNKNOWN;

        if (UEGlobal.GetHostPlayer().Level < stageConfig.break_next_req_level)
        {
            return MountCheckResult.MCR_HOST_LEVEL_LOWER;
        }


        if (!IsHostPackItemMeet((uint)stageConfig.up_star_need_item_id, stageConfig.up_star_need_item_num))
        {
            return MountCheckResult.MCR_ITEM_UNENOUGH;
        }

        if (!IsHostBindMoneyMeet((int)stageConfig.up_star_need_money))
        {
            return MountCheckResult.MCR_MONEY_UNENOUGH;
        }

        return MountCheckResult.MCR_SUCCESS;
    }

    //  info ！= null
    public bool IsMountStarFull(MountInfo.UnLockMount info)
    {
        MOUNT_STAGE_CONFIG config = GetMountStageConfigByLevel(info.MountID, info.MountLevel);
        if (null == config)
            return false;

        for (int i = 0; i < config.attrs.Length; i++)
        {
            if (config.attrs[i].is_open_attr > 0 && info.MountStarLevels[i] < 10)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks, in order: whether the mount is unlocked, whether it is already at or past its
    /// maximum stage, whether the stage's can_break flag equals 1, and whether all stars are full.
    /// </summary>
    public MountCheckResult CheckCanMountBreak(int id)
    {
        MountInfo.UnLockMount info  = GetUnlockMountInfo(id);
        if (null == info)
            return MountCheckResult.MCR_UNKNOWN;
        if (info.MountLevel >= GetMountMaxStage(id))
        {
            return MountCheckResult.MCR_MOUNT_LEVEL_TOP;
        }

        // The stage config is read for the checked mount at its current stage.
        MOUNT_STAGE_CONFIG stageConfig = GetMountStageConfigByLevel(info.MountID, info.MountLevel);
        if (null == stageConfig)
            return  MountCheckResult.MCR_UNKNOWN;
        if (stageConfig.can_break != 1)
        {
            return MountCheckResult.MCR_MOUNT_CANNT_BREAK;
        }

        if (!IsMountStarFull(info))
        {
            return MountCheckResult.MCR_STAR_NO_FULL;
        }

        return MountCheckResult.MCR_SUCCESS;
    }

    /// <summary>
    /// 根据坐骑id获取到坐骑的信息，如果未解锁返回null
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public MountInfo.UnLockMount GetUnlockMountInfo(int id)
    {
        for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
        {
            if (mInfo.lstUnlockMount[i].MountID == id)
            {
                return mInfo.lstUnlockMount[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false when there is no host player, so callers treat a missing player as not meeting
    /// the level.
    /// </summary>
    public bool IsHostLevelMeet(int minLv)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (null == host)
        {
            return false;
        }
        return host.Level >= minLv;
    }

    public bool IsHostPowerMeet(int minPower)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (null == host)
        {
            return false;
        }
        return true;
    }

    public bool IsHostBindMoneyMeet(int minMoney)
    {
        return true;
    }

    public bool IsHostPackItemMeet(uint itemID, int minNUm)
    {
        // Requires at least minNUm items. The pack returned for IVTR_NORMAL_PACK must not be null.
        return UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(itemID) >= minNUm;
    }

    /// <summary>
    /// Walks the unlocked list in its sorted order and returns the first mount that can be called
    /// and is not the current ActiveMount; returns -1 when none qualifies.
    /// </summary>
    public int GetFirstCanBeCalled()
    {
        for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
        {
            if (CanCurMountBeCalled(mInfo.lstUnlockMount[i].MountID)
                && ActiveMount != mInfo.lstUnlockMount[i].MountID)
            {
                return mInfo.lstUnlockMount[i].MountID;
            }
        }
        return -1;
    }

    /// <summary>
    /// 坐骑是否可以被调用
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public bool CanCurMountBeCalled(int mountID)//其他显示做用
    {
        bool CanCurMountBeCalled = false;

        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)mountID);
        if (null == config)
            return CanCurMountBeCalled;

        // The record is looked up twice; both lookups read the same list with the same id.
        if (null != GetUnlockMountInfo(mountID)
            && GetUnlockMountInfo(mountID).MountLevel >= config.unlock_stage)
        {
            CanCurMountBeCalled = true;
        }

        return CanCurMountBeCalled;
    }

    /// <summary>
    /// 获取当前坐骑信息
    /// </summary>
    /// <returns></returns>
    public MountInfo.UnLockMount GetCurMountInfo()
    {
        UEHostMount hm = UEGlobal.GetHostMount();
        if (null == hm)
            return null;

        if (mInfo != null)
        {
            for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
            {
                if (mInfo.lstUnlockMount[i].MountID == hm.ActiveMount)
                {
                    return mInfo.lstUnlockMount[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取坐骑信息
    /// </summary>
    /// <returns></returns>
    public MountInfo GetInfo()
    {
        return mInfo;
    }

    /// <summary>
    /// 获取新加属性开启的坐骑等级
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetOpenLevel(int id, int index)
    {
        int level = 0;
        for (int i = 1; i <= 20; i++)
        {
            MOUNT_STAGE_CONFIG cfg = GetMountStageConfigByLevel(id, i);
            // The stage config from the lookup is used without a null check, so every stage from 1
            // up to the first match must have a config.
            if (index < 8 && cfg.attrs[index].is_open_attr > 0)
            {
                level = i;
                break;
            }
        }
        return level;
    }

    /// <summary>
    /// 获取新加属性开启的坐骑等级
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public List<Mount_UnActiveInfo> GetUnActiveList(int id)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(id);
        //缺省未解锁
        if (info == null)
        {
            return null;
        }
        List<Mount_UnActiveInfo> list = new List<Mount_UnActiveInfo>();

        MOUNT_STAGE_CONFIG curStageCfg = GetMountStageConfigByLevel(id, info.MountLevel);
        if (null == curStageCfg)
        {
            return null;
        }
        MOUNT_STAGE_CONFIG.MountAttrData[] BaseAtts = curStageCfg.attrs;
        // Looks at stages after the current one up to 20; stages without a config are skipped and
        // do not change the baseline.
        for (int i = info.MountLevel + 1; i < 21; i++)
        {
            MOUNT_STAGE_CONFIG cfg = GetMountStageConfigByLevel(id, i);
            if (cfg != null)
            {
                bool IsFind = false;
                //按顺序解开1个本阶解锁栏
                for (int j = 0; j < 8; j++)
                {
                    // An attribute is listed when its open flag differs from the baseline and is
                    // now above 0, so several attributes can be added for the same stage.
                    if (cfg.attrs[j].is_open_attr != BaseAtts[j].is_open_attr
                        && cfg.attrs[j].is_open_attr > 0)
                    {
                        Mount_UnActiveInfo info1 = new Mount_UnActiveInfo();
                        info1.index = j;
                        info1.activeStage = i;
                        list.Add(info1);
                        IsFind = true;
                    }
                }
                if (IsFind)
                {
                    // The baseline moves forward only when a stage opened something, so each newly
                    // opened attribute is reported once, at the first stage that opens it.
                    BaseAtts = cfg.attrs;
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 获取所有坐骑id
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllMountIDs()
    {
        List<int> mountIDs = new List<int>();

        List<UIDataMount> mlist = UIDataUtil.GetLstMount();
        for (int i = 0; i < mlist.Count; i++)
        {
            mountIDs.Add((int)mlist[i].tid);
        }
        return mountIDs;
    }

    /// <summary>
    /// Result 1 is a failed star upgrade and 0 a success; any other result does nothing. A mount
    /// that is not cached is ignored. The level is kept in both cases, because a star upgrade does
    /// not change the stage.
    /// </summary>
    public void SetUpgradeInfo(UEGSS2CMountUpgrade cmd)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(cmd.mountID);
        if (info == null)
        {
            return;
        }
        //失败
        if (cmd.result == 1)
        {
            // On failure the message's stars go into a temporary record that is only displayed;
            // the cache keeps its previous stars.
            MountInfo.UnLockMount data = new MountInfo.UnLockMount();

            data.MountID = cmd.mountID;
            data.MountLevel = info.MountLevel;
            data.MountStarLevels = new byte[8];
            for (int i = 0; i < 8; ++i)
            {
                data.MountStarLevels[i] = cmd.mountStar[i];
            }

            DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (null != dialog)
            {
                // The dialog is refreshed only when it is showing this mount; otherwise the method
                // returns early.
                if (dialog.mCurSelMountID != cmd.mountID)
                {
                    return;
                }

                dialog.UpdatePage(data, 0);
                dialog.ShowMsgTip(DlgMount.TipType.UpgradeFail);
            }
        }
        //成功 更新右
        else if (cmd.result == 0)
        {
            MountInfo.UnLockMount data = new MountInfo.UnLockMount();

            // The first attribute whose star differs from the cached value sets which effect to
            // fire. For example, old stars [10, 3, ...] and new [10, 4, ...] give index 1. The
            // index stays 0 when nothing differs.
            int fireStar = 0;
            //更新同时判断突破id
            for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
            {
                if (mInfo.lstUnlockMount[i].MountID == cmd.mountID)
                {
                    //try find which star change
                    for (int j = 0; j < 8; j++)
                    {
                        if (mInfo.lstUnlockMount[i].MountStarLevels[j] != cmd.mountStar[j])
                        {
                            fireStar = j;
                            break;
                        }
                    }

                    // The cached record is updated only after the comparison, since the comparison
                    // needs the old star values.
                    mInfo.lstUnlockMount[i].MountID = cmd.mountID;
                    mInfo.lstUnlockMount[i].MountLevel = info.MountLevel;
                    mInfo.lstUnlockMount[i].MountStarLevels = new byte[8];
                    for (int j = 0; j < 8; ++j)
                    {
                        mInfo.lstUnlockMount[i].MountStarLevels[j] = cmd.mountStar[j];
                    }
                    data = mInfo.lstUnlockMount[i];
                    break;
                }
            }

            DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (null != dialog)
            {
                if (dialog.mCurSelMountID != cmd.mountID)
                {
                    return;
                }
                //may break tween 
                if (IsMountStarFull(data))
                {
                    dialog.FireEffect = false;//mark incase v-star and v-upgrade in one msg
                    dialog.UITweenPlay(cmd.mountID, 0);
                    dialog.UpdatePage(data, 0);
                }
                else
                {
                    dialog.UpdatePage(data, 0);
                }

                dialog.ShowMsgTip(DlgMount.TipType.Upgrade);
                dialog.FireUpgradeEffect(fireStar);
            }
        }
    }

    /// <summary>
    /// 获取突破信息
    /// </summary>
    /// <param name="cmd"></param>
    public void SetMountBreakInfo(UEGSS2CMountBreak cmd)
    {
        // Counted before the record changes so a first usable mount can be detected once the break
        // succeeds.
        int MountNumBeforBreak = GetCanMountNum();

        // Starts as a fresh record and is replaced by the cached entry when the id matches.
        MountInfo.UnLockMount data = new MountInfo.UnLockMount();
        //get break mount
        for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
        {
            if (mInfo.lstUnlockMount[i].MountID == cmd.mountID)
            {
                mInfo.lstUnlockMount[i].MountID = cmd.mountID;
                mInfo.lstUnlockMount[i].MountLevel = cmd.level;
                mInfo.lstUnlockMount[i].MountStarLevels = new byte[8];
                for (int j = 0; j < 8; ++j)
                {
                    mInfo.lstUnlockMount[i].MountStarLevels[j] = cmd.mountStar[j];
                }
                mInfo.lstUnlockMount[i].Bless = cmd.bless;
                data = mInfo.lstUnlockMount[i];
                break;
            }
        }

        if (data != null)
        {
            //失败
            if (cmd.result == 1)
            {
                DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
                if (null != dialog)
                {

                    dialog.FireBreakEffect();
                    dialog.EffectFly(cmd.bless);// 祝福值
                    dialog.UpdatePage(data, 0);

                    dialog.ShowMsgTip(DlgMount.TipType.BreakFail);
                }
            }
            //成功
            else if (cmd.result == 0)
            {
                int MountNumAfterBreak = GetCanMountNum();
                int TimeNumAfterBreak = GetTimeActiveNum();
                UEHostMount hm = UEGlobal.GetHostMount();
                if (null == hm)
                    return;
                //选中坐骑切换
                if (MountNumBeforBreak == 0 && MountNumAfterBreak == 1 && TimeNumAfterBreak == 0)
                {
                    // 第一次时解锁坐骑则设置为出战坐骑
                    UEHostPlayer player = UEGlobal.GetHostPlayer();
                    if (null != player)
                    {
                        // ActiveMount is assigned only when a host player exists, but the switch
                        // request below still uses hm.ActiveMount.
                        hm.ActiveMount = (uint)cmd.mountID;
                    }

                    // 同时发GS->MangerGS消息
                    UEHostUser hU = UEGlobal.GetHostUser();
                    // If the host user or its HostMount is missing, the method returns here, so
                    // the cell and dialog refresh below is skipped.
                    if (null == hU || null == hU.HostMount)
                    {
                        return;
                    }
                    hU.HostMount.RequestMount((int)MountAction.ACTIVE_MOUNT, (int)hm.ActiveMount);/////坐骑装备 法阵 养成协议坐骑出战坐骑的id

                }

                UEMountMan mm = UEGlobal.GetMountMan();
                if (mm == null)
                    return;
                // 同步 更新解锁的坐骑信息在UI上（通过DlgMount SelectCell(int index)）idx
                for (int i = 0; i < mm.cellData.Count; ++i)
                {
                    if (mm.cellData[i].mountID == cmd.mountID)
                    {
                        mm.cellData[i].mountID = cmd.mountID;
                        mm.cellData[i].islock = false;
                        mm.cellData[i].level = cmd.level;
                        // isMaxStage needs both the new level to equal the maximum stage and every
                        // opened attribute's star to be full.
                        mm.cellData[i].isMaxStage = (GetMountMaxStage(cmd.mountID) == cmd.level && IsMountStarFull(data)) ? true : false;
                        mm.cellData[i].isActive = false;
                        mm.cellData[i].name = GetCellName(cmd.mountID);

                        // 坐骑装备
                        mm.cellData[i].mount_slot = GetMountEquipSlotQuilty(cmd.mountID, false);

                        break;
                    }
                }

                DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
                if (null != dialog)
                {
                    dialog.UpdatePage(data, 0);

                    // break tween 进入循环 tween
                    dialog.StopLoopEffect();
                }
            }
        }
    }

    /// <summary>
    /// 根据id获取战力
    /// 基础 + 最终属性补正
    /// 装备 + 装备属性序列 叠加对应的战力补正
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetBattleNum(int id)
    {
        int power = 0;

        #region 基础
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)id);
        if (null == config)
            return 0;
        MountInfo.UnLockMount info = GetUnlockMountInfo(id);
        if (null == info)
            return 0;

        MOUNT_STAGE_CONFIG stageConfig = GetMountStageConfigByLevel(info.MountID, info.MountLevel);
        if (null == stageConfig)
            return 0;

        for (int i = 0; i < 8; i++)
        {
            // fight_power_base is added for every index, whatever the attribute's is_open_attr
            // flag.
            power += info.MountStarLevels[i] * stageConfig.attrs[i].incr_power_each_up + stageConfig.attrs[i].fight_power_base;
        }
        #endregion

        #region 装备

        power = power + GetMountPowerFightPowerByMountID(id);

        #endregion

        return power;
    }

    /// <summary>
    /// For each slot, an item is created from the equipped id to read its add_on_id, and slots
    /// whose item does not come back as a UEIvtrMountEquip are skipped. Each addon pack then adds
    /// its first prop's fight_power plus a cultivation percent of that power, and the total is
    /// rounded up.
    /// </summary>
    public int GetMountPowerFightPowerByMountID(int mountID)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(mountID);
        if (null == info)
            return 0;

        // May be null, and is null when no slot has an equip essence; the percent bonus is then
        // skipped and only the base fight_power is added.
        List<int> slotPercents = GetActiveMountSlotAddonPercent(mountID);
        List<int> addonPackIDs = new List<int>();// 坐骑装备录入配置表的属性列表ID
        for (int i = 0; i < info.MountEquipId.Length; i++)
        {
            UEIvtrMountEquip ivtrME = UEIvtrItem.CreateItem((uint)info.MountEquipId[i], 0, 1) as UEIvtrMountEquip;
            if (null != ivtrME)
            {
                addonPackIDs.Add(ivtrME.add_on_id);
            }
        }

        int _mountPower = 0;
        //资源包中获取坐骑装备的基本战力
        float _MountAllPowerNum = 0;
        for (int i = 0; i < addonPackIDs.Count; i++)
        {
            List<UEIvtrEquip.AddonProp> lstProp = UEGlobal.GetAddonPropsByAddonPackID((uint)addonPackIDs[i]);
            if (lstProp.Count > 0 && lstProp[0] != null)
            {
                //装备基础战力 = 基础战力 + 培养等级影响 （100 * 0.01 f Math.mun）
                float _MountPowerNum = 0;
                if (null != slotPercents && slotPercents.Count > i)
                {
                    // Example: fight_power 200 with a percent of 15 adds 30 on top of the 200,
                    // giving 230 for that pack.
                    _MountPowerNum = (float)lstProp[0].addonPackageConf.fight_power * (float)slotPercents[i] / 100;
                }
                _MountAllPowerNum += lstProp[0].addonPackageConf.fight_power + _MountPowerNum;
            }
        }

        // The fractional percent bonuses are summed as a float and rounded up only once, at the
        // end.
        _mountPower = (int)Mathf.Ceil(_MountAllPowerNum);
        return _mountPower;
    }

    /// <summary>
    /// Adds the first prop's fight_power of each addon pack with no cultivation percent, and
    /// returns 0 for an empty list.
    /// </summary>
    public int GetFightPowerByAddonPackIDs(List<int> addonPackIDs)
    {
        int _mountPower = 0;
        for (int i = 0; i < addonPackIDs.Count; i++)
        {
            List<UEIvtrEquip.AddonProp> lstProp = UEGlobal.GetAddonPropsByAddonPackID((uint)addonPackIDs[i]);
            if (lstProp.Count > 0 && lstProp[0] != null)
            {
                _mountPower += lstProp[0].addonPackageConf.fight_power;
            }
        }
        return _mountPower;
    }

    /// <summary>
    /// Returns i + 1 for the first non-zero entry followed by a zero within the first 20 stage ids.
    /// For example, [a, b, 0, ...] returns 2. It returns 0 when the config is missing or no such
    /// pair appears.
    /// </summary>
    public int GetMountStageMax(int id)
    {
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig((uint)id);
        if (null == config)
            return 0;
        //last day cfg before unlock cfg
        for (int i = 0; i < 20; i++)
        {
            if (i + 1 < 20)
            {
                if (config.stage_mount_ids[i] > 0 && config.stage_mount_ids[i + 1] == 0)
                {
                    return i + 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Counts unlocked mounts whose level has reached the config's unlock_stage. If any cached
    /// mount has no config, the method returns 0 at once instead of a partial count.
    /// </summary>
    public int GetCanMountNum()
    {
        int num = 0;

        for (int i = 0; i < mInfo.lstUnlockMount.Count; i++)
        {
            MOUNT_CONFIG cfg = UEDataUtil.GetMountConfig((uint)mInfo.lstUnlockMount[i].MountID);
            if (null == cfg)
                return 0;

            // unlock_stage is turned into text and parsed back as uint, and the result is compared
            // with the int level.
            if (uint.Parse(cfg.unlock_stage.ToString()) <= mInfo.lstUnlockMount[i].MountLevel)
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// Counts time-limited entries whose TimeStamp is above 0, whether or not the mount is also
    /// permanently unlocked.
    /// </summary>
    public int GetTimeActiveNum()
    {
        int num = 0;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (mInfo.lstTimeInfo[i].TimeStamp > 0)
            {
                num++;
            }
        }

        return num;
    }

    #region 消息处理
    /// <summary>
    /// The handlers below are entry points for server messages; the first five only forward to the
    /// matching Set method.
    /// </summary>
    public void OnMsgMountInfo(UEGSS2CMountInfo cmd)
    {
        SetMountInfo(cmd);
    }
    public void OnMsgMountUnlock(UEGSS2CMountUnlock cmd)
    {
        SetMountUnlockInfo(cmd);
    }
    public void OnMsgMountUpgrade(UEGSS2CMountUpgrade cmd)
    {
        SetUpgradeInfo(cmd);
    }
    public void OnMsgMountBreak(UEGSS2CMountBreak cmd)
    {
        SetMountBreakInfo(cmd);
    }

    public void OnMsgMountTimeLimitActiveInfo(UEGSS2CMount_Time_Limit_Active cmd)
    {
        SetMountTimeLimitActiveInfo(cmd);
    }

    // 坐骑装备 真正可以装备 服务器 ack
    public void OnMsgMountEquip(UEGSS2CMountEquipResult cmd)
    {
        SetMountEquipIdInSlotBoth(cmd.mountID, cmd.slotPositon, cmd.mountEquipTid);

        //更新装备选择界面数据
        DlgMountEquipSelect dlg = UEGlobal.GetUIMan().GetDialog<DlgMountEquipSelect>();
        if (null != dlg)
        { 
            dlg.InlayResultSimplified(cmd.index, cmd.slotPositon);
        }
    }

    // 坐骑装备 真正经卸下   服务器 ack
    public void OnMsgMountUnloadEquip(UEGSS2CMountUnloadEquipResult cmd)
    {
        SetMountEquipIdInSlotBoth(cmd.mountID, cmd.slotPositon, 0);

        // 若在在神兵界面，则样式改变,点击后更新模版数据
        DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
        if (null != dlgMount)
        {
            if (dlgMount.IsShow())
            {
                if (dlgMount.mNowPage == DlgMount.PageState.UpFull
                    && dlgMount.mCurSelMountID > 0)
                {
                    //更新当前页
                    MountInfo.UnLockMount info = GetUnlockMountInfo(dlgMount.mCurSelMountID);

                    dlgMount.UpdatePage(info, 0);
                }
            }
        }

        // 请求替换后，取下装备(通知界面关闭与否)
        DlgMountSeal dlgMountSeal = UEGlobal.GetUIMan().GetDialog<DlgMountSeal>();
        if (null != dlgMountSeal)
        {
            dlgMountSeal.OnRefreshSelectedMountEquip(cmd.mountID, cmd.slotPositon);
        }
    }


    /// <summary>
    /// Copies the slot equip ids, cultivation counts and qualities for each listed mount that is
    /// cached. A mount is skipped silently when it is not unlocked, when any array is null, or when
    /// an incoming array is shorter than the cached one; the power field is stored in every case.
    /// </summary>
    public void OnMsgMountEquipAllInfo(UEGSS2CMountEquipAllInfo cmd)
    {
        this.MountequipPower = cmd.power;

        for (int i = 0; i < cmd.mountSize; i++)
        {
            UEGSS2CMountEquipAllInfo.MountInfo mountInfo = cmd.mountInfos[i];

            MountInfo.UnLockMount unlockMount = this.GetUnlockMountInfo(mountInfo.mountId);

            //这里自认对方的发的协议的坐骑个数都是一样的 MOUNTSIZE = 3
            if (null != unlockMount &&
                null != mountInfo.slotsMountEquipId && null != unlockMount.MountEquipId &&
                null != mountInfo.quality && null != unlockMount.quality &&
                null != mountInfo.cultivate_num && null != unlockMount.cultivate_num &&
                mountInfo.slotsMountEquipId.Length >= unlockMount.MountEquipId.Length  &&
                mountInfo.cultivate_num.Length >= unlockMount.cultivate_num.Length &&
                mountInfo.quality.Length >= unlockMount.quality.Length)
            {
                // Copies only up to the cached array length, so extra incoming entries are
                // ignored.
                for (int j = 0; j < unlockMount.MountEquipId.Length; j++)
                {
                    unlockMount.MountEquipId[j] = mountInfo.slotsMountEquipId[j];
                    unlockMount.cultivate_num[j] = mountInfo.cultivate_num[j];
                    unlockMount.quality[j] = mountInfo.quality[j];
                }
            }
        }
    }

    /// <summary>
    /// The return value is 0 when the cultivation count did not rise, 1 when it rose, and 2 when
    /// both the count and the quality rose; it is cast to SlotUpgradeResult. A valid slot is always
    /// overwritten with the message's values.
    /// </summary>
    public DlgMountSealUpgrade.SlotUpgradeResult  OnMsgMountSlotUpgrade(UEGSS2CMountEquipSlotCultivateRe cmd)
    {
        MountInfo.UnLockMount unlockMount = this.GetUnlockMountInfo(cmd.mountId);
        int result = 0;
        if (null != cmd && null != unlockMount && unlockMount.MountEquipId != null && unlockMount.MountEquipId.Length > cmd.slot)
        {
            //这里认为培养的次数和品质不会变 而且一切正常
            if (unlockMount.cultivate_num[cmd.slot] < cmd.cultivate_num)
            {
                result++;

                if (unlockMount.quality[cmd.slot] < cmd.quality)
                    result++;
            }

            unlockMount.cultivate_num[cmd.slot] = cmd.cultivate_num;
            unlockMount.quality[cmd.slot] = cmd.quality;
        }


        // UI 数据缓存 
        UEMountMan mm = UEGlobal.GetMountMan();
        // The UI cell's slot qualities are rebuilt only when the result is 2.
        if (mm != null && 2 == result)
        {
            for (int i = 0; i < mm.cellData.Count; i++)
            {
                if (mm.cellData[i].mountID == cmd.mountId)
                {
                    mm.cellData[i].mountID = cmd.mountId;
                    mm.cellData[i].mount_slot = GetMountEquipSlotQuilty(cmd.mountId, false);
                    break;
                }
            }
        }

        return (DlgMountSealUpgrade.SlotUpgradeResult)result;
    }

    /// <summary>
    /// Updates only the record's slot, not the UI cell cache, then stores the power and queues an
    /// upgrade effect for the slot. DlgMount and DlgMountSeal are told afterwards.
    /// </summary>
    public void OnMsgMountEquipUpgrade(UEGSS2CMountEquipUpgradeResult cmd)
    {
        //设置坐骑数据
        SetMountEquipIdInSlot(cmd.mountID, cmd.slotPositon, cmd.mountEquipTid);

        this.MountequipPower = cmd.power;

        UEMountSealMan mountSealMan = UEGlobal.GetMountSealMan();
        if (null != mountSealMan)
        {
            mountSealMan.AddUpgradeEffectInfo(cmd.mountID, cmd.slotPositon);
        }

        //这里不用马上更新数据 因为播放特效还有一个 更新的是模板数据
        #region 若在在神兵界面，则样式改变，无动画   点击后更新数据
        DlgMount dlgMount = UEGlobal.GetUIMan().GetDialog<DlgMount>();
        if (null != dlgMount)
        {
            if (dlgMount.IsShow())
            {
                if (dlgMount.mNowPage == DlgMount.PageState.UpFull
                    && dlgMount.mCurSelMountID > 0)
                {
                    //更新当前页
                    MountInfo.UnLockMount info = GetUnlockMountInfo(dlgMount.mCurSelMountID);

                    dlgMount.UpdatePage(info, 0);
                }
            }
        }
        #endregion
        //界面关闭
        DlgMountSeal dlgMountSeal = UEGlobal.GetUIMan().GetDialog<DlgMountSeal>();
        if (null != dlgMountSeal)
        {
            dlgMountSeal.OnRefreshSelectedMountEquip(cmd.mountID, cmd.slotPositon);
        }
    }

    /// <summary>
    /// Stores the power, opens the minion main dialog and selects tab cell 1. If the second page is
    /// shown, it selects the crest tab and reinitialises the seal view. It then closes the compose
    /// dialog and flags the empower effect for the seal manager.
    /// </summary>
    public void OnMsgMountEquipEmpower(UEGSS2CMountEquipEmpowerResult cmd)
    {
        this.MountequipPower = cmd.power;

        // 关闭tab tab当前关闭弹框
        DlgMinionMain main = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>(false);
        if (null != main && null != main._gridViewTab)
        {
            //对比成功选中了
            main._gridViewTab.SelectCell(1, true);

            DlgMountSecondPage sub = UEGlobal.GetUIMan().GetDialog<DlgMountSecondPage>();
            if (null != sub && sub.IsShow())
            {
                //这是更新数据的
                sub._tabView.SelectCell((int)DlgMountSecondPage.TabType.MOUNTCREST, true);
                DlgMountSeal seal = UEGlobal.GetUIMan().GetDialog<DlgMountSeal>();
                if (null != seal)
                {
                    seal.InitView();
                }
            }
        }
        UEGlobal.GetUIMan().CloseDialog<DlgMountSealCompose>();
        UEMountSealMan manager = UEGlobal.GetMountSealMan();
        if (null != manager)
            manager.NeedPlayEmpowerEffect = true;
    }

    #endregion

    /// <summary>
    /// 请求骑状态
    /// </summary>
    /// <param name="mount">0:不骑 1：骑  2：切换坐骑</param>
    /// <param name="mountID"></param>
    public void RequestMount(byte mount, int mountID)
    {
        UEHostPlayer me = UEGlobal.GetHostPlayer();
        if (null == me)
        {
            return;
        }

        if (mount == (int)MountAction.RIDE_ON)
        {
            MRC_TYPE Reason = me.CheckMountCondition();
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (null != host && host.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || host.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_BIND_HUG"), DlgTipMan.MessageType.ERROR, false);
            }

            if (Reason == MRC_TYPE.MRC_SUCCESS)//0, success
            {
                UEC2SCmd.CmdMountRide(mountID, 1);
            }
        }
        else if (mount == (int)MountAction.ACTIVE_MOUNT)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (null != host && host.isRidingMultiMountWithOther())
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_CHANGE"), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            // The switch is sent before the growth report, and the report is made only when the
            // mount is permanently unlocked.
            UEC2SCmd.CmdMountRide(mountID, 2);

            //获取坐骑类型
            if ( GetUnlockMountInfo(mountID) != null)
                UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING, GROWTHY_USERITEM_STATETYPE.EQUIP, mountID.ToString(), GetUnlockMountInfo(mountID).MountLevel.ToString());

        }
        else if (mount == (int)MountAction.RIDE_OFF)
        {
            // Multi-riding is cancelled before the dismount command is sent.
            UEC2SCmd.MountMultiCancel();
            UEC2SCmd.CmdMountRide(mountID, 0);
        }
    }

    /// <summary>
    /// 当前坐骑是否满足解锁条件
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public bool CanMountUnlock(int mountID)
    {
        MountInfo.UnLockMount unlockInfo = GetUnlockMountInfo(mountID);
        if (null != unlockInfo)
            return false;
        // 坐骑已解锁，直接返回
        MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)mountID);
        if (null == mountConfig)
        {
            return false;
        }
        if (mountConfig.unlock_req_mount_num > 0)
        {
            int canMountNum = GetCanMountNum();
            uint nowCanMountNum = mountConfig.unlock_req_mount_num;
            if (canMountNum < nowCanMountNum)
                return false;
            else
                return true;
        }
        else if (mountConfig.unlock_req_mount_task_id1 > 0 || mountConfig.unlock_req_mount_task_id2 > 0)
        {
            uint taskID1 = mountConfig.unlock_req_mount_task_id1;
            uint taskcount1 = mountConfig.unlock_req_mount_task_finish_times1;
            uint taskID2 = mountConfig.unlock_req_mount_task_id2;
            uint taskcount2 = mountConfig.unlock_req_mount_task_finish_times2;
            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (null == hostTask)
            {
                return false;
            }
            bool complete1 = false;
            if (taskID1 > 0)
            {
                complete1 = hostTask.IsTaskComplete(taskID1, (int)taskcount1);
            }

            // A missing second task counts as complete, so only the configured tasks have to be
            // finished.
            bool complete2 = false;
            if (taskID2 > 0)
                complete2 = hostTask.IsTaskComplete(taskID2, (int)taskcount2);
            else
                complete2 = true;

            if (complete1 && complete2)
                return true;
            else return false;
        }
        else if (mountConfig.unlock_req_item[0].unlock_req_item_tid > 0 || mountConfig.unlock_req_item[1].unlock_req_item_tid > 0)
        {

            #region 道具去除
            UEHostPackSet packset = UEGlobal.GetHostPackSet();
            if (null == packset)
            {
                return false;
            }
            // Items are counted through the pack set with the flag true; the bound and unbound
            // handling of that flag is described in the comment on the line.
            int ownNum0 = packset.GetItemNum(mountConfig.unlock_req_item[0].unlock_req_item_tid, true);//不将绑定和非绑定计算到一起，在销毁时候也分开的销毁
            uint reqNeedItemNum_0 = mountConfig.unlock_req_item[0].unlock_req_item_num;
            if (reqNeedItemNum_0 > 0)
            {
                if (ownNum0 < reqNeedItemNum_0)
                    return false;
                else
                {
                    int ownNum1 = packset.GetItemNum(mountConfig.unlock_req_item[1].unlock_req_item_tid, true);
                    uint reqNeedItemNum_1 = mountConfig.unlock_req_item[1].unlock_req_item_num;
                    if (reqNeedItemNum_1 > 0)
                    {
                        if (ownNum1 < reqNeedItemNum_1)
                            return false;
                        else
                            return true;
                    }
                    else
                        return true;
                }
            }
            #endregion
        }
        else if (mountConfig.unlock_req_servant[0].unlock_req_servant_tid > 0 || mountConfig.unlock_req_servant[1].unlock_req_servant_tid > 0 || mountConfig.unlock_req_servant[2].unlock_req_servant_tid > 0)
        {
            #region  servant 条件去除
            uint needTID0 = mountConfig.unlock_req_servant[0].unlock_req_servant_tid;
            uint needlevel0 = mountConfig.unlock_req_servant[0].unlock_req_servant_level;
            uint needStar0 = mountConfig.unlock_req_servant[0].unlock_req_servant_star;

            uint needTID1 = mountConfig.unlock_req_servant[1].unlock_req_servant_tid;
            uint needlevel1 = mountConfig.unlock_req_servant[1].unlock_req_servant_level;
            uint needStar1 = mountConfig.unlock_req_servant[1].unlock_req_servant_star;

            uint needTID2 = mountConfig.unlock_req_servant[2].unlock_req_servant_tid;
            uint needlevel2 = mountConfig.unlock_req_servant[2].unlock_req_servant_level;
            uint needStar2 = mountConfig.unlock_req_servant[2].unlock_req_servant_star;

            // Each configured servant must exist, and both its level and its star count must be at
            // least the required values; servants with tid 0 are not checked.
            if (needTID0 > 0)
            {
                UEHostServant.ServantItem servant0 = (null != UEGlobal.GetHostServant()) ? UEGlobal.GetHostServant().GetServantItem(needTID0) : null;
                if (null == servant0)
                {
                    return false;
                }
                if (servant0.Level < needlevel0 || servant0.StarNum < needStar0)
                {
                    return false;
                }
            }
            if (needTID1 > 0)
            {
                UEHostServant.ServantItem servant1 = (null != UEGlobal.GetHostServant()) ? UEGlobal.GetHostServant().GetServantItem(needTID1) : null;
                if (null == servant1)
                {
                    return false;
                }
                if (servant1.Level < needlevel1 || servant1.StarNum < needStar1)
                {
                    return false;
                }
            }
            if (needTID2 > 0)
            {
                UEHostServant.ServantItem servant2 = (null != UEGlobal.GetHostServant()) ? UEGlobal.GetHostServant().GetServantItem(needTID2) : null;
                if (null == servant2)
                {
                    return false;
                }
                if (servant2.Level < needlevel2 || servant2.StarNum < needStar2)
                {
                    return false;
                }
            }
            return true;
            #endregion
        }

        return false;
    }

    /// <summary>
    /// 某坐骑是否满足 限时激活条件
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public bool BeAcitveTimeLimit(int id)
    {
        bool active = true;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (id == mInfo.lstTimeInfo[i].MountID)
            {
                if (mInfo.lstTimeInfo[i].TimeStamp>0)
                {
                    active = false;
                    break;
                }
            }
        }
        return active;
    }

    /// <summary>
    /// 坐骑是否在限时坐骑列表中
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool BeInTimeLimitActiveList(int id)
    {
        bool bResult = false;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (id == mInfo.lstTimeInfo[i].MountID)
            {
                bResult = true;
                break;
            }
        }
        return bResult;
    }

    /// <summary>
    /// 坐骑是否在限时坐骑状态中
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool BeInTimeLimitActiveState(int id)
    {
        bool bResult = false;

        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (id == mInfo.lstTimeInfo[i].MountID)
            {
                if (mInfo.lstTimeInfo[i].TimeStamp > 0)
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }
    /// <summary>
    /// 激活坐骑是否可以被限时激活
    /// </summary>
    /// <param name="mountID"></param>
    /// <returns></returns>
    public bool CanMountBeTimeActive(int mountID)
    {
        MountInfo.UnLockMount unlockInfo = GetUnlockMountInfo(mountID);
        if (null != unlockInfo)//正常解锁，
            return false;

        bool inList = BeInTimeLimitActiveList(mountID);
        //存在限时坐骑列表中
        if (inList)
        {
            return false;
        }

        MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)mountID);
        if (null == mountConfig)
            return false;

        uint taskID1 = mountConfig.time_limit_active_task_tid;
        uint taskCount = mountConfig.time_limit_active_task_cnt;

        bool acitve = false;
        if (taskID1 > 0)
        {

            UETaskDef.UETask task = UEGlobal.GetTaskMan().GetTaskTempByID(taskID1);
            if (task == null)
            {
                return false;
            }

            UEHostTask hostTask = UEGlobal.GetHostTaskMan();
            if (null == hostTask)
            {
                return false;
            }
            if (hostTask.GetTaskCompleteCount(taskID1) >= taskCount)
            {
                acitve = true;
            }
        }
        return acitve;
    }

    /// <summary>
    /// Orders two records by the position of their ids in the UI mount list. An id missing from
    /// that list gets -1 and so sorts before every listed mount.
    /// </summary>
    private int SortByIndex(MountInfo.UnLockMount info1, MountInfo.UnLockMount info2)
    {
        int i = -1;
        int j = -1;
        List<UIDataMount> mlist = UIDataUtil.GetLstMount();
        for (int n = 0; n < mlist.Count; ++n)
        {
            if (info1.MountID == mlist[n].tid)
                i = n;
            if (info2.MountID == mlist[n].tid)
                j = n;
        }

        return (i < j) ? -1 : ((i > j) ? 1 : 0);
    }


    //不管是状态是突破/ 升阶 都需要更新

    public bool CanMountBeUpgraded(int id)
    {
        MountInfo.UnLockMount info = GetUnlockMountInfo(id);
        if (null == info)
        {
            return false;
        }

        MOUNT_STAGE_CONFIG config = GetMountStageConfigByLevel(id, info.MountLevel);
        if (null == config)
        {
            return false;
        }

        if (CheckMountUpStarCondition(id, info.MountLevel) == MountCheckResult.MCR_HOST_LEVEL_LOWER)
        {
            return false;
        }

        if (!IsMountStarFull(info))
        {
#region 道具消耗
            int ownNum = UEGlobal.GetHostPackSet().GetItemNum((uint)config.up_star_need_item_id, true);
            int needNum = config.up_star_need_item_num;
            // star
            UEHostTreasure holdHostNum = UEGlobal.GetHostTreasure();

            if (null != holdHostNum)
            {
                // CheckMoney is called with false as its second argument and must succeed together
                // with the item count.
                if (ownNum >= needNum && holdHostNum.CheckMoney(config.up_star_need_money, false))
                {
                    return true;
                }
            }
#endregion
        }

        return false;
    }

    /// <summary>
    /// A null record gives false; otherwise the stars must be full and the level must equal the
    /// maximum stage.
    /// </summary>
    public bool IsFullMount(UEHostMount.MountInfo.UnLockMount data)
    {
        if(
            data != null &&
            IsMountStarFull(data) && GetMountMaxStage(data.MountID) == data.MountLevel)
            return true;

        return false;
    }
    #region   坐骑多人骑乘相关接口
     //--------------------------------------------------------------------------
    /// 通过模板ID获取多人坐骑骑乘人数
    public int GetMountRiderMaxNum(uint mountId)
    {
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig(mountId);

        if (null == config)
        {
            return 0;
        }

        if (config.link_limit > config.link_actions.Length)
        {
            BelraVex.UELogMan.LogError("坐骑模板 多人骑乘数大于动作数，坐骑id为：" + mountId, BelraVex.LoggerFile.LF_DEFAULT);
        }

        return config.link_limit;
    }

    /// <summary>
    /// 根据坐骑模板Id判断坐骑是多人坐骑
    /// </summary>
    /// <returns></returns>
    public bool isMountMulti(uint mountId)
    {
        return GetMountRiderMaxNum(mountId) > 1;
    }

    /// <summary>
    /// 获取玩家的MountMode
    /// </summary>
    /// <param name="mountId"></param>
    /// <param name="mountPos"></param>
    /// <returns></returns>
    public UEPlayerDef.PLAYER_ACTION GetMountAction(uint mountId, int mountPos)
    {
		return  UEPlayerDef.PLAYER_ACTION.ACT_RIDE_UP;
    }
    #region 坐骑多人骑乘逻辑
    /// <summary>
    /// Checks the host first and then the other player, and stops at the first failure with a
    /// notify message. Both need level 28 and must not be dead, path moving, hugging, fighting or
    /// transformed, and the target must be within 8 units horizontally. Neither check runs on the
    /// central server. A target that cannot be found returns false with no message.
    /// </summary>
    public bool CheckMountMulitConditions(long elsePlayerId,bool isInvite)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (null == host)
        {
            return false;
        }

        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (host.Level < 28)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_LOWLEVEL"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (host.IsDead())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_DEAD"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (host.IsPathMoving())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_PATHMOVING"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (host.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || host.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_HUGGING"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (host.PrepareFighting)//卡战斗状态/两个变量都完成
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_FIGHING"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        // For an invite, the host must already be on a loaded multi-rider mount and the target
        // must be unmounted; for a join request, these roles are reversed.
        if (isInvite)
        {
            if (host.MountID == 0 || isMountMulti(host.MountID) == false || host.MountEntity == null || host.MountEntity.IsLoaded() == false)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_MOUNTING_INVITE"), DlgTipMan.MessageType.ERROR, false);
                return false;
            }
        }
        else if (host.MountID > 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_MOUNTING"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (host.ChangedShapeConf != null && host.ChangedShapeConf.transform_type != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_MULTI_CANNOT_SELF_CHANGING"), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        UEPlayer elsePlayer = UEGlobal.GetElsePlayer(elsePlayerId, 0, false);
        if (elsePlayer == null)
        {
            return false;
        }

        if(elsePlayer.Level < 28)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_LOWLEVEL"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (elsePlayer.IsDead())
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_DEAD"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (elsePlayer.IsPathMoving())
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_PATHMOVING"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (elsePlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || elsePlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_HUGGING"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (elsePlayer.Fighting)//卡战斗状态
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_FIGHING"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (isInvite)
        {
            if (elsePlayer.MountID > 0)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_MOUNTING_INVITE"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
                return false;
            }
        }
        else if (elsePlayer.MountID == 0 || isMountMulti(elsePlayer.MountID) == false || elsePlayer.MountEntity == null || elsePlayer.MountEntity.IsLoaded() == false)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_MOUNTING"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (elsePlayer.ChangedShapeConf != null && elsePlayer.ChangedShapeConf.transform_type != 0)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_CHANGING"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        if (elsePlayer.DistToHostH > 8f)
        {
            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MOUNT_MULTI_CANNOT_TARGET_TOO_FAR"), UEGlobal.GetPlayerName(elsePlayerId, true)), DlgTipMan.MessageType.ERROR, false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends the invite only after the checks pass, then shows the same text as a notify message
    /// and as a system chat line.
    /// </summary>
    public void MountMultiInvite(long mPlayerID)
    {
        if (!CheckMountMulitConditions(mPlayerID, true))
        {
            return;
        }

        UEC2SCmd.MountMultiInvite(mPlayerID);

        string sysMessage = string.Format(UEGlobal.GetString("MOUNT_MULTI_INVITE_SEND"), UEGlobal.GetPlayerName(mPlayerID, true));
        UEGlobal.ShowNotify(sysMessage, DlgTipMan.MessageType.ERROR, false);
        UEGlobal.AddChatMessage(sysMessage, UENetDef.ChatChannel.SYSTEM, -1, null, 0, 0, null, -1, 0);
    }

    /// <summary>
    /// Sends the join application only after the checks pass, then shows the same text as a notify
    /// message and as a system chat line.
    /// </summary>
    public void MountMultiRequest(long mPlayerID)
    {
        if (!CheckMountMulitConditions(mPlayerID, false))
        {
            return;
        }

        UEC2SCmd.MountMultiApply(mPlayerID);

        string sysMessage = string.Format(UEGlobal.GetString("MOUNT_MULTI_REQUEST_SEND"), UEGlobal.GetPlayerName(mPlayerID, true));
        UEGlobal.ShowNotify(sysMessage, DlgTipMan.MessageType.ERROR, false);
        UEGlobal.AddChatMessage(sysMessage, UENetDef.ChatChannel.SYSTEM, -1, null, 0, 0, null, -1, 0);
    }

    /// <summary>
    /// 玩家骑乘多人骑乘
    /// </summary>
    /// <param name="leader">队长ID</param>
    /// <param name="member_id">本玩家ID</param>
    public void OnMsgMultiMountJoinRecieve(long leader, long member_id, byte bind_pos)
    {
        UEPlayer player = UEGlobal.GetPlayer(member_id, 0, false);

        if(player != null)
        {
            player.MultiMountLeader = leader;
            player.MultiMountPos = bind_pos;
            if (leader != member_id)
            {
                player.MountPetForTaker(true);//先压队长就换驭兽
            }
        }
    }

    /// <summary>
    /// 玩家离开多人坐骑
    /// </summary>
    /// <param name="leader">队长ID</param>
    /// <param name="member_id">本玩家ID</param>
    public void OnMsgMultiMountCancle(long leader, long member_id, byte bind_pos)
    {
        UEPlayer player = UEGlobal.GetPlayer(member_id, 0, false);

        if(player != null)
        {
            if( leader > 0)
            {//队员离队
                player.MultiMountLeader = leader;
                player.MultiMountPos = bind_pos;
                player.MountPet(0, false);
                player.MountPetForTaker(false, false);
            }
            else
            {//队长离队 所有人解除绑定
                player.LeaderRemoveBind();
            }
        }
    }

    /// <summary>
    /// Maps the MOUNT_RIDE and MOUNT_STAND values to their hang names; any other value, including
    /// -1, gives an empty string.
    /// </summary>
    public string GetPlayerHang(int playerMounttype)
    {
        
        switch (playerMounttype)
        {
            case (int)UEPlayerDef.MOUNT_MODE.MOUNT_RIDE:
                return "CC_Ride";
            case (int)UEPlayerDef.MOUNT_MODE.MOUNT_STAND:
                return "CC_Stand";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns the link action for the seat, or -1 when the mount is not multi-rider, has no
    /// config, or pos is at or past the action count.
    /// </summary>
    public int GetMultiMountPlayerActiontype(uint MountId, int pos)
    {
        if (isMountMulti(MountId))
        {
            MOUNT_CONFIG config = UEDataUtil.GetMountConfig(MountId);

            if (null != config && pos < config.link_actions.Length)
            {
                return config.link_actions[pos];
            }
        }
        return -1;
    }

    public string GetMultiMountPlayerHangStr(uint MountId, int pos)
    {
        int actiontype = GetMultiMountPlayerActiontype(MountId, pos);
        return GetPlayerHang(actiontype);
    }

    /// <summary>
    /// Turns the seat's action into a MOUNT_MODE, and anything unmatched, including -1, gives
    /// MOUNT_NONE.
    /// </summary>
    public UEPlayerDef.MOUNT_MODE GetMultiMountPlayerMountMode(uint MountId, int pos)
    {
        int actiontype = GetMultiMountPlayerActiontype(MountId, pos);
        switch (actiontype)
        {
            case (int)UEPlayerDef.MOUNT_MODE.MOUNT_RIDE:
                return UEPlayerDef.MOUNT_MODE.MOUNT_RIDE;
            case (int)UEPlayerDef.MOUNT_MODE.MOUNT_STAND:
                return UEPlayerDef.MOUNT_MODE.MOUNT_STAND;
            default:
                return UEPlayerDef.MOUNT_MODE.MOUNT_NONE;
        }
    }
    #endregion

    /// <summary>
    /// Returns the config's CameraDistance when it is above 0.0001, and 0 otherwise, so 0 means the
    /// mount sets no distance.
    /// </summary>
    public float GetMountCameraZoom(uint MountID)
    {

        float distanceToRole = 0;
        // config
        MOUNT_CONFIG config = UEDataUtil.GetMountConfig(MountID);
        if (config != null && config.CameraDistance > 0.0001)
        {
            return config.CameraDistance;
        }
        return distanceToRole;

    }

    /// <summary>
    /// 0 means no saved distance. The first CameraZoomForMount saves the current distance and later
    /// calls keep it; CameraRecover restores it and resets the field to 0.
    /// </summary>
    private float OrgCarmerDistance = 0;
    /// <summary>
    /// Does nothing in 2D camera mode or without a game camera controller. It sets the mount's
    /// configured distance, or the saved distance when none is configured, and keeps the current
    /// yaw and pitch.
    /// </summary>
    public void CameraZoomForMount(uint MountID)
    {
        //不是摄像机拉远模式直接返回
        if (UEGlobal.GetConfig().GameSet.isGameCam2DMode)
        {
            return;
        }
        // 拉远 保存原摄像机数据
        UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
        if (camCtrl != null)
        {
            if (OrgCarmerDistance < 0.00001)
            {
                OrgCarmerDistance = camCtrl.GetDestDistance();
            }

            // Example: a saved distance of 10 and a mount with CameraDistance 15 give 15; a mount
            // with no distance keeps 10.
            float distanceToRole = (GetMountCameraZoom(MountID) > 0.0001) ? GetMountCameraZoom(MountID) : OrgCarmerDistance;//获取跨坐镜头设置，若配了就设置，否则默认不变
            camCtrl.SetGameCamParam(distanceToRole, camCtrl.GetDestYaw(), camCtrl.GetDestPitch());
        }
    }

    /// <summary>
    /// 镜头恢复
    /// </summary>
    public void CameraRecover()
    {
        //不是摄像机拉远模式直接返回
        if (UEGlobal.GetConfig().GameSet.isGameCam2DMode)
        {
            return;
        }
        UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
        if (camCtrl != null)
        {
            // With nothing saved, it falls back to half of the controller's real maximum distance.
            OrgCarmerDistance = (OrgCarmerDistance > 0.0001) ? OrgCarmerDistance : camCtrl.GetRealMaxDistance() * 0.5f;
            camCtrl.SetGameCamParam(OrgCarmerDistance, camCtrl.GetDestYaw(), camCtrl.GetDestPitch());
        }

        OrgCarmerDistance = 0;
    }

    /// <summary>
    /// 获取已解锁的坐骑上每个栏位装备的对应的附加属性战力百分比补正
    /// </summary>
    /// <param name="mountId"></param>
    /// <returns></returns>
    public List<int> GetActiveMountSlotAddonPercent(int mountId)
    {
        List<int> percents = new List<int>();

        DATA_TYPE enm_dataType;
        //首先获取坐骑表中装备栏位数
        MountInfo.UnLockMount unLockMount = GetUnlockMountInfo(mountId);
        if (unLockMount == null || unLockMount.cultivate_num == null || unLockMount.MountEquipId == null)
        {
            return null;
        }

        MOUNT_CONFIG mountConfig = UEGlobal.GetDataMan().GetData((uint)mountId, ID_SPACE.ID_SPACE_CONFIG, out enm_dataType) as MOUNT_CONFIG;
        if (null == mountConfig )
        {
            return null;
        }

        //若培养表为空，则跳过
        if (null != mountConfig && null != mountConfig.mount_slot)
        {
            MOUNT_EQUIP_SLOT_UPGRADE_CONFIG slotCultivateConfig = null;
            for (int str = 0; str < unLockMount.MountEquipId.Length; str++)
            {
                slotCultivateConfig = null;
                MOUNT_EQUIP_ESSENCE MountEquipEssence = UEGlobal.GetDataMan().GetData((uint)unLockMount.MountEquipId[str], ID_SPACE.ID_SPACE_ESSENCE, out enm_dataType) as MOUNT_EQUIP_ESSENCE;

                if (null != MountEquipEssence)
                {
                    if (null != mountConfig.mount_slot && str < mountConfig.mount_slot.Length)
                    {
                        slotCultivateConfig = UEGlobal.GetDataMan().GetData((uint)mountConfig.mount_slot[str].upgrade_cfg_id, ID_SPACE.ID_SPACE_CONFIG, out enm_dataType) as MOUNT_EQUIP_SLOT_UPGRADE_CONFIG;
                    }

                    // Holds the cultivation tier found below; its percent is read only when a tier
                    // is found.
                    int success_slotlevel = 0;//成功激活的向下搜索位置 > = 0

                    int nowequiplevel = MountEquipEssence.level;
                    bool bfinsh = false;
                    if (null != slotCultivateConfig)
                    {//获取最佳能量给战力
                        // Searches from the highest reached tier downward for the first tier whose
                        // required level the equipment meets. For example, with cultivate_num 3,
                        // tier levels [1, 5, 10] and an equipment level of 6, tier 2 fails and
                        // tier 1 is used.
                        for (int n = unLockMount.cultivate_num[str] - 1; n >= 0; n--)
                        {
                            if (n >= 0 && n < slotCultivateConfig.info.Length)
                            {
                                int minagelevel = slotCultivateConfig.info[n].level;
                                if (nowequiplevel >= minagelevel )
                                {
                                    bfinsh = true;
                                    success_slotlevel = n;
                                    break;
                                }
                            }
                        }
                    }
                    if (bfinsh)
                    {
                        percents.Add(slotCultivateConfig.info[success_slotlevel].percent);
                    }
                    else
                    {//未找到播空占位
                        // A slot with an essence but no qualifying tier or upgrade config adds 0.
                        percents.Add(0);
                    }
                }
            }
        }
        else
        {
            return null;
        }
        if (null != percents && percents.Count <= 0)
        {
            return null;
        }
        return percents;

    }

    #endregion
}
