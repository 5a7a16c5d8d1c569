/*
 * Keeps the client's copy of the host player's wings and answers questions about them for the wing
 * dialogs and unlock checks. The nested WingInfo holds one UnLock record per held wing and one
 * TimeInfo per time-limited wing. Server handlers (SetWingInfo, SetUpgradeInfo, SetBreakInfo,
 * SetWingTimeLimitActiveInfo) build a fresh record from the server's sub-levels times the
 * configured per-step increment, replace the entry with the same id in lstUnlock or append it, and
 * then push the new record into DlgWing if that dialog exists. A wing's state moves among UPGRADE,
 * BREAK and OK; IsAttrFull both reports full attributes and flips the record to BREAK. When the
 * count of OK wings goes from zero to one, the handlers ask the server to switch to that wing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Other code reaches the instance through UEHostUser.HostWing, which is how the handlers below
/// send their own switch request.
/// </summary>
public class UEHostWing
{
    // 保存基本信息
    public WingInfo mInfo;

    /// <summary>
    /// GetUnlockInfo, GetCanWingNum and most queries read mInfo.lstUnlock and mInfo.lstTimeInfo
    /// without a null check, so they rely on the WingInfo created here.
    /// </summary>
    public UEHostWing() { mInfo = new WingInfo(); }

    // 保存未保存的洗炼结果
    public void    SetUnSavedQuenchingResult(UEGSS2CWingQuenchRe cmd)
    {
        // Only one pending result is kept; a second call replaces the first before it has been
        // read.
        unSavedQuenchingResult = cmd;
    }
    // 获取未保存的洗炼结果
    public bool  IsQuenchingResultUnSaved(ref UEGSS2CWingQuenchRe info)
    {
        //没结果
        if (unSavedQuenchingResult == null)
        {
            info = null;
            return false;
        }

        // The result is handed out once and then cleared, so a second call returns false with info
        // set to null until SetUnSavedQuenchingResult runs again.
        info    = this.unSavedQuenchingResult;
        unSavedQuenchingResult  = null;
        return  true;
    }
    // 收到战翼初始信息
    public void SetWingInfo(UEGSS2CWingInfo cmd)
    {
        // curID is updated before the go_ahead check, so even a message without data still changes
        // the current wing id.
        mInfo.curID = cmd.wingID;
        // The OK-wing count is taken before any record changes, so that it can be compared with
        // the count after the new unlock at the first-wing check.
        int pre = GetCanWingNum();
        //  收到所有数据
        if (cmd.go_ahead > 0)
        {
            //  保存数据
            for (int i = 0; i < cmd.num; i++)
            {
                // Each record is rebuilt from the message rather than merged, so no field of an
                // older entry with the same id survives.
                WingInfo.UnLock unlock = new WingInfo.UnLock();
                unlock.id       = cmd.Info[i].tid;
                unlock.stage    = cmd.Info[i].stage;
                // Stage 2 marks a fully broken-through wing; any lower stage is still trained
                // (the loop below moves a full one on to BREAK).
                unlock.state    = (cmd.Info[i].stage == 2 ? WING_STATE.WING_STATE_OK : WING_STATE.WING_STATE_UPGRADE);
                // Ten slots, in the attribute order listed on UnLock.attrValue.
                unlock.attrValue = new int[10];

                //  获取升级配置
                WING_CONFIG config = UEDataUtil.GetWingConfig((uint)unlock.id);
                if (null == config)
                {
                    // A missing config leaves the whole handler, so later records in the message,
                    // the BREAK pass and all dialog refreshes are skipped.
                    return;
                }
                WING_UPGRADE_CONFIG tmpConfig = UEDataUtil.GetWingUpgradeConfig(config.upgrade_tid);
                if (null == tmpConfig)
                {
                    return;
                }
                //  收集并保存数据
                for (int j = 0; j < 10; j++)
                {
                    // A slot's value is the per-step increment times the server's sub-level; with
                    // an increment of 15 and sub_level 4 the slot holds 60.
                    unlock.attrValue[j] = tmpConfig.attr_item[j].incr_attr_each_up * cmd.Info[i].sub_level[j];
                }
                unlock.bless     	= cmd.Info[i].bless;
                unlock.item_index 	= cmd.Info[i].item_index;
                unlock.quench_point_conut   = cmd.Info[i].quench_point_conut;
                //洗炼信息
                if (unlock.quench_point_conut > 0)
                {
                    // Quench points are copied only when the server reports a positive count;
                    // otherwise the list stays empty.
                    unlock.quenchingInfos.AddRange(cmd.Info[i].quenchingInfos);
                }

                //  保存数据
                bool flag = false;
                // Replacing by id, or else appending, keeps a single entry per wing id in
                // lstUnlock.
                for (int j = 0; j < mInfo.lstUnlock.Count; j++)
                {
                    if (mInfo.lstUnlock[j].id == unlock.id)
                    {
                        mInfo.lstUnlock[j] = unlock;
                        flag = true;
                        break;
                    }
                }

                if (!flag)
                {
                    mInfo.lstUnlock.Add(unlock);
                }

                // Sorts into the order of UIDataUtil.GetLstWing after every record, so
                // GetWingCellData later lists held wings in that order.
                mInfo.lstUnlock.Sort(this.SortByIndex);
                // The open dialog is refreshed for every record in the message, using whatever
                // wing it has selected.
                DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (wing != null)
                {
                    if (wing.mNowPage == (int)WING_PAGE.WING_PAGE_TREE)
                    {
                        if (wing.mCurSelWingID > 0)
                        {
                            WingInfo.UnLock info = GetUnlockInfo(wing.mCurSelWingID);
                            wing.BreakSet(info);
                        }
                    }
                }
            }

            // After all records are stored, a wing still being trained whose open attributes have
            // all reached their maximum and whose stage is below 2 is moved to BREAK.
            for (int i = 0; i < mInfo.lstUnlock.Count; i++)
            {
                if (IsAttrFull(mInfo.lstUnlock[i].id) && mInfo.lstUnlock[i].state == WING_STATE.WING_STATE_UPGRADE && mInfo.lstUnlock[i].stage < 2)
                {
                    mInfo.lstUnlock[i].state = WING_STATE.WING_STATE_BREAK;
                }
            }

            // A single record sent with the OPEN purpose is a wing that has just been unlocked.
            if (cmd.num == 1 && cmd.purpose == (uint)WING_CMD_TYPE.E_WING_CMD_OPEN)
            {
                // The name stays unset if the tid is not in the UI wing list.
                WingCell newCell = new WingCell();
                newCell.wingID = cmd.Info[0].tid;
                newCell.state = WING_STATE.WING_STATE_UPGRADE;
                newCell.isActive = false;

                List<UIDataWing> lst = UIDataUtil.GetLstWing();
                for (int i = 0; i < lst.Count; i++)
                {
                    if (newCell.wingID == lst[i].tid)
                    {
                        newCell.name = lst[i].name;
                        break;
                    }
                }

                DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (wing != null)
                {
                    //找出数据改变了的格子
                    for (int i = 0; i < wing.cellData.Count; i++)
                    {
                        if (wing.cellData[i].wingID == cmd.Info[0].tid)
                        {
                            wing.cellData[i] = newCell;
                            break;
                        }
                    }
                    // pre equal to 0 and back equal to 1 means this message made the first OK
                    // wing.
                    int back = GetCanWingNum();
                    if (pre == 0 && back == 1)
                    {
                        //第一个可用的战翼直接出战
                        UEHostPlayer host = UEGlobal.GetHostPlayer();
                        if (host != null)
                        {
                            UEHostUser hostUser = UEGlobal.GetHostUser();
                            if (hostUser == null)
                            {
                                // Returning here also skips the dialog refresh and the ownership
                                // report below.
                                return;
                            }
                            hostUser.HostWing.RequestWing((byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH, cmd.Info[0].tid);
                        }
                    }
                    // If the tid is not found, position 0 is used, so the first record in the list
                    // is shown.
                    int upgradePos = 0;
                    for (int i = 0; i < mInfo.lstUnlock.Count; i++)
                    {
                        if (mInfo.lstUnlock[i].id == cmd.Info[0].tid)
                        {
                            upgradePos = i;
                            break;
                        }
                    }
                    wing.UpgradeSet(mInfo.lstUnlock[upgradePos]);
					wing.RefreshGold();
                    wing.ShowMsgTip(5);
                    wing.UpdateLeftScroll();
                }
                // Reports ownership of the new wing together with its stage as text.
                if (null != GetUnlockInfo(cmd.Info[0].tid))
                {
                    UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.WING,
                                                  GROWTHY_USERITEM_STATETYPE.OWN, cmd.Info[0].tid.ToString(), GetUnlockInfo(cmd.Info[0].tid).stage.ToString());
                }
            }
            else if (cmd.num == 0 && cmd.wingID > 0)
            {
                // A message with no records and a positive wingID only changes the current wing,
                // so just the switch button is updated.
                DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (wing != null)
                {
                    wing.UpdateSwitchBtn(cmd.wingID);
                }
            }
            else
            {
                // Any other message rebuilds a visible dialog, starting at the first cell the
                // dialog reports as actionable.
                DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
                if (wing != null && wing.IsShow())
                {
                    int firstCanDo = wing.GetFirstCanDo();
                    wing.UIInit(wing.cellData[firstCanDo].wingID);
                }
            }
        }
    }
    // 战翼洗炼返回
    public void SetUpgradeInfo(UEGSS2CWingTrain_Re cmd)
    {
        // A training result for a wing that has no local record is ignored.
        WingInfo.UnLock tmpInfo = GetUnlockInfo(cmd.wingID);
        if (tmpInfo == null)
        {
            return;
        }
        WING_CONFIG tmpWingCfg = UEDataUtil.GetWingConfig((uint)cmd.wingID);
        if (null == tmpWingCfg)
        {
            return;
        }
        WING_UPGRADE_CONFIG tmpConfig = UEDataUtil.GetWingUpgradeConfig(tmpWingCfg.upgrade_tid);
        if (null == tmpConfig)
        {
            return;
        }
        // The rebuilt record holds only id, state, attributes and item_index; bless, stage and the
        // quench fields start at their defaults.
        WingInfo.UnLock newInfo = new WingInfo.UnLock();
        newInfo.id = cmd.wingID;
        newInfo.state = WING_STATE.WING_STATE_UPGRADE;
        newInfo.attrValue = new int[10];
        for (int j = 0; j < 10; j++)
        {
            newInfo.attrValue[j] = tmpConfig.attr_item[j].incr_attr_each_up * cmd.sub_level[j];
        }
        newInfo.item_index = cmd.item_index;
        // For the held wing, upgradeIndex counts the open attributes up to and including the first
        // slot whose value changed. With slots 0, 1 and 3 open and slot 3 changed it ends at 2,
        // the changed row's place among open rows. If no slot changed it ends at the number of
        // open slots minus one.
        int upgradeInexPos = -1;
        int upgradeIndex = -1;
        for (int j = 0; j < mInfo.lstUnlock.Count; j++)
        {
            if (mInfo.lstUnlock[j].id == cmd.wingID)
            {
                for (int i = 0; i < 10; ++i)
                {
                    if (tmpConfig.attr_item[i].is_open_attr > 0)
                    {
                        ++upgradeIndex;
                    }
                    if (mInfo.lstUnlock[j].attrValue[i] != newInfo.attrValue[i])
                    {
                        upgradeInexPos = i;
                        break;
                    }
                }

                // The record is replaced only after the comparison, because the comparison needs
                // the old values.
                mInfo.lstUnlock[j] = newInfo;
                break;
            }
        }

        DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
        if (wing != null)
        {
            // IsAttrFull also sets this record to BREAK if its stage is below 2, so BreakSet
            // receives it in the new state.
            if (IsAttrFull(newInfo.id))
            {
                wing.FireEffect = false;
                wing.UITweenPlay(newInfo.id, 0);
                wing.BreakSet(newInfo);
            }
            else
            {
                // The cell animation and row highlight run only when the trained wing is the one
                // selected in the dialog.
                if (cmd.wingID == wing.mCurSelWingID)
                {
                    wing.FireCellTween();
                    wing.UpgradeSet(newInfo);
                    if (upgradeIndex != -1)
                    {
                        wing.UpgradeBack(upgradeIndex);
                    }
                }
            }
            wing.RefreshGold();
        }
    }
    // 接收战翼升级、洗炼返回
    public void SetBreakInfo(UEGSS2CWingUpgrade_Re cmd)
    {
        // A failed break-through keeps the wing in BREAK and only updates its attributes and
        // bless.
        if (!cmd.bSucceed)
        {
            WING_CONFIG tmpWingCfg = UEDataUtil.GetWingConfig((uint)cmd.wingID);
            if (null == tmpWingCfg)
            {
                return;
            }
            WING_UPGRADE_CONFIG tmpConfig = UEDataUtil.GetWingUpgradeConfig(tmpWingCfg.upgrade_tid);
            if (null == tmpConfig)
            {
                return;
            }
            // This record does not carry stage or item_index, so both read 0 until a later message
            // sets them.
            WingInfo.UnLock info = new WingInfo.UnLock();
            info.id = cmd.wingID;
            info.state = WING_STATE.WING_STATE_BREAK;
            info.attrValue = new int[10];

            for (int j = 0; j < 10; j++)
            {
                info.attrValue[j] = cmd.sub_level[j] * tmpConfig.attr_item[j].incr_attr_each_up;
            }
            info.bless = cmd.bless;

            for (int i = 0; i < mInfo.lstUnlock.Count; i++)
            {
                if (mInfo.lstUnlock[i].id == info.id)
                {
                    mInfo.lstUnlock[i] = info;
                    break;
                }
            }

            DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (wing != null)
            {
                wing.FireBreakEffect();

                // The bless value goes to the fly effect as well as into the record.
                wing.EffectFly(cmd.bless);
                wing.BreakSet(info);
                wing.ShowMsgTip(1);
                wing.RefreshGold();
            }
        }
        else
        {
            // A successful break-through makes the wing OK at the stage given by cmd.level.
            WingInfo.UnLock info = new WingInfo.UnLock();
            info.id = cmd.wingID;
            info.state = WING_STATE.WING_STATE_OK;
            info.stage = cmd.level;
            info.attrValue = new int[10];
            WING_UPGRADE_CONFIG tmpConfig = GetUpgradeConfigByID(cmd.wingID);
            for (int i = 0; i < 10; i++)
            {
                info.attrValue[i] = cmd.sub_level[i] * tmpConfig.attr_item[i].incr_attr_each_up;
            }
            info.bless = cmd.bless;

            // Counting OK wings before and after the replacement detects when this success
            // produced the first usable wing.
            int pre = GetCanWingNum();
            for (int i = 0; i < mInfo.lstUnlock.Count; i++)
            {
                if (mInfo.lstUnlock[i].id == cmd.wingID)
                {
                    mInfo.lstUnlock[i] = info;
                    break;
                }
            }
            int back = GetCanWingNum();
            int count = GetTimeActiveNum();
            bool tempFlag = false;
            // The automatic switch happens only when this is the first OK wing and no time-limited
            // wing is recorded.
            if (pre == 0 && back == 1 && count == 0)
            {
                //这里应该有1个翅膀出来了并且出战
                UEHostPlayer host = UEGlobal.GetHostPlayer();
                if (host != null)
                {
                    UEHostUser hostUser = UEGlobal.GetHostUser();
                    if (hostUser == null)
                    {
                        return;
                    }
                    hostUser.HostWing.RequestWing((byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH, cmd.wingID);
                    // tempFlag tells OKSet whether a switch request was just sent.
                    tempFlag = true;
                }
            }

            // The replacement cell leaves state at its default value, unlike the one built for a
            // new unlock.
            WingCell newCell = new WingCell();
            newCell.wingID = cmd.wingID;
            newCell.isActive = false;

            List<UIDataWing> lst = UIDataUtil.GetLstWing();
            for (int i = 0; i < lst.Count; i++)
            {
                if (newCell.wingID == lst[i].tid)
                {
                    newCell.name = lst[i].name;
                    break;
                }
            }

            DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (wing != null)
            {
                //找出数据改变了的格子
                for (int i = 0; i < wing.cellData.Count; i++)
                {
                    if (wing.cellData[i].wingID == cmd.wingID)
                    {
                        wing.cellData[i] = newCell;
                        break;
                    }
                }
                wing.OKSet(info, tempFlag);
                wing.StopLoopEffect();
            }
            // The quenching tab is refreshed because only OK wings can be quenched.
            DlgWingMain wingMain = UEGlobal.GetUIMan().GetDialog<DlgWingMain>();
            if (wingMain != null)
            {
                wingMain.ReFreshQuenchingTab();
            }
        }
    }
    // 获得可用战翼的数量
    public int GetCanWingNum()
    {
        // Only OK entries count; the handlers compare this count before and after an update to
        // spot the first usable wing.
        int can = 0;
        for (int i = 0; i < mInfo.lstUnlock.Count; i++)
        {
            if (mInfo.lstUnlock[i].state == WING_STATE.WING_STATE_OK)
            {
                can++;
            }
        }
        return can;
    }
    // 判断战翼属性是否满 (是否满属性没有保存，都是按条件计算出来的)
    public bool IsAttrFull(int id)
    {
        // Only open attributes are compared, and each must equal attr_max_num exactly; a wing with
        // no local record returns false.
        bool canReplace = false;
        WING_CONFIG wingConfig = UEDataUtil.GetWingConfig((uint)id);
        if (null == wingConfig)
        {
            return false;
        }
        WING_UPGRADE_CONFIG upgradeConfig = UEDataUtil.GetWingUpgradeConfig(wingConfig.upgrade_tid);
        if (null == upgradeConfig)
        {
            return false;
        }
        bool isExist = false;
        bool isFull = true;
        for (int i = 0; i < mInfo.lstUnlock.Count; i++)
        {
            if (mInfo.lstUnlock[i].id == id)
            {
                isExist = true;
                //  属性是否满
                for (int j = 0; j < 10; ++j)
                {
                    if (upgradeConfig.attr_item[j].is_open_attr > 0)
                    {
                        if (upgradeConfig.attr_item[j].attr_max_num != mInfo.lstUnlock[i].attrValue[j])
                        {
                            isFull = false;
                            break;
                        }
                    }
                }
            }
        }
        canReplace = isExist && isFull;
        // Besides answering, a full wing below stage 2 is set to BREAK here, so calling this
        // changes state.
        if (canReplace)
        {
            for (int i = 0; i < mInfo.lstUnlock.Count; i++)
            {
                if (mInfo.lstUnlock[i].id == id && mInfo.lstUnlock[i].stage < 2)
                {
                    mInfo.lstUnlock[i].state = WING_STATE.WING_STATE_BREAK;
                    break;
                }
            }
        }
        return canReplace;
    }
    // 获得所有翅膀的ID
    public List<int> GetAllWingID()
    {
        // Lists every wing in the UI list, held or not.
        List<int> allwing = new List<int>();
        List<UIDataWing> lst = UIDataUtil.GetLstWing();
        for (int i = 0; i < lst.Count; i++)
        {
            allwing.Add((int)lst[i].tid);
        }
        return allwing;
    }
    // 获得达到等级条件的的翅膀ID
    public List<int> GetLevelOkID()
    {
        // A wing qualifies when the player's level is at least its unlock_level; with no host
        // player or no config the wing is left out.
        List<int> lvlok = new List<int>();
        List<UIDataWing> lst = UIDataUtil.GetLstWing();
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        for (int i = 0; i < lst.Count; i++)
        {
            WING_CONFIG cfg = UEDataUtil.GetWingConfig(lst[i].tid);
            if (cfg != null)
            {
                if (player != null)
                {
                    if (player.Level >= cfg.unlock_level)
                    {
                        lvlok.Add((int)lst[i].tid);
                    }
                }
            }
        }
        return lvlok;
    }
    // 获得翅膀的状态、ID等信息
    public List<WingCell> GetWingCellData()
    {
        // Held wings come first with their stored state, then level-qualified wings that have no
        // record, marked LOCKED.
        List<WingCell> all = new List<WingCell>();
        List<int> lvlok = GetLevelOkID();
        for (int i = 0; i < mInfo.lstUnlock.Count; i++)
        {
            WingCell cell = new WingCell();
            cell.state = mInfo.lstUnlock[i].state;
            cell.wingID = mInfo.lstUnlock[i].id;
            all.Add(cell);
        }
        for (int i = 0; i < lvlok.Count; i++)
        {
            bool needCreate = true;
            for (int j = 0; j < mInfo.lstUnlock.Count; j++)
            {
                if (mInfo.lstUnlock[j].id == lvlok[i])
                {
                    needCreate = false;
                }
            }
            if (needCreate)
            {
                WingCell cell = new WingCell();
                cell.state = WING_STATE.WING_STATE_LOCKED;
                cell.wingID = lvlok[i];
                all.Add(cell);
            }
        }
        return all;
    }
    /// <summary>
    /// 获得所有可洗炼栏位的战翼格子信息
    /// </summary>
    /// <returns></returns>
    public List<WingCell> GetAllCanQuenchingCellData()
    {
        // Held wings appear only when OK and configured for quenching; other wings come afterwards
        // as LOCKED.
        List<WingCell> all          = new List<WingCell>();
        List<int> lvlok             = GetLevelOkID();
        if (null != this.mInfo && null != this.mInfo.lstUnlock)
        {
            for (int i = 0; i < mInfo.lstUnlock.Count; i++)
            {
                if (null == mInfo.lstUnlock[i] || mInfo.lstUnlock[i].state != WING_STATE.WING_STATE_OK)
                {
                    continue;
                }
                //无该战翼的洗炼配置
                WING_QUENCHING_CONFIG config = UEDataUtil.GetWingQuenchingConfig((uint)mInfo.lstUnlock[i].id);
                if (null == config)
                {
                    continue;
                }
                WingCell cell   = new WingCell();
                cell.state      = WING_STATE.WING_STATE_OK;
                cell.wingID     = mInfo.lstUnlock[i].id;
                all.Add(cell);
            }
        }

        // Any level-qualified wing not held in OK state is added as LOCKED, including a held wing
        // still in UPGRADE or BREAK, if it has a quench config.
        for (int i = 0; i < lvlok.Count; i++)
        {
            bool needCreate = true;
            for (int j = 0; j < mInfo.lstUnlock.Count; j++)
            {
                if (mInfo.lstUnlock[j].id == lvlok[i] && mInfo.lstUnlock[j].state == WING_STATE.WING_STATE_OK)
                {
                    needCreate = false;
                }
            }
            if (needCreate)
            {
                //无该战翼的洗炼配置
                WING_QUENCHING_CONFIG config = UEDataUtil.GetWingQuenchingConfig((uint)lvlok[i]);
                if (null == config)
                {
                    continue;
                }
                WingCell cell = new WingCell();
                cell.state    = WING_STATE.WING_STATE_LOCKED;
                cell.wingID   = lvlok[i];
                all.Add(cell);
            }
        }
        return all;
    }
    /// <summary>
    /// 获得当前可洗炼战翼的数量
    /// </summary>
    /// <returns></returns>
    public int GetCanQuenchingNum()
    {
        // Counts the same wings that GetAllCanQuenchingCellData returns as OK cells.
        if (mInfo != null && mInfo.lstUnlock != null)
        {
            int can = 0;
            for (int i = 0; i < mInfo.lstUnlock.Count; i++)
            {
                WingInfo.UnLock unlockInfo = mInfo.lstUnlock[i];
                if (unlockInfo != null && unlockInfo.state == WING_STATE.WING_STATE_OK &&
                    null != UEDataUtil.GetWingQuenchingConfig((uint)unlockInfo.id))
                {
                    can++;
                }
            }
            return can;
        }
        return 0;
    }

    // 请求出战或者关闭战翼
    public void RequestWing (byte oper, int wingID)
    {
        // Nothing is sent without a host player.
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host == null)
        {
            return;
        }

        //feature:  GM Growth Analysis
        if (oper == (byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH)
        {
            // Only the switch operation sends a command; other operation values send nothing.
            UEC2SCmd.CmdWingSwitch(wingID, (byte)HOST_WING_OPERTYPE.E_HOST_WING_OPER_SWITCH);
        }

        // The equip report is sent for any held wing whatever the operation.
        if (GetUnlockInfo(wingID) != null)
        {
            UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.WING,
                                          GROWTHY_USERITEM_STATETYPE.EQUIP, wingID.ToString(), GetUnlockInfo(wingID).stage.ToString());
        }
    }

    // 更新可洗炼格子的洗炼信息
    public void     UpdateWingQuenchingPointInfo(int wingTid, int pointIndex, int type, int value)
    {
        // A negative point index or missing data ends the update with no change.
        if (null == mInfo || pointIndex < 0)
        {
            return;
        }
        //验证属性是否合法
        if (type < 0 ||
            type >= 5 ||
            value < 0)
        {
            // Accepted types are 0 to 4, and the value must not be negative.
            return;
        }
        
        //确定该战翼有该洗炼格子
        WING_QUENCHING_CONFIG config    = UEDataUtil.GetWingQuenchingConfig((uint)wingTid);
        if (null == config)
        {
            return;
        }
        // GetWingInfo returns only OK wings, so points on wings in any other state are never
        // updated.
        WingInfo.UnLock unlockInfo      = mInfo.GetWingInfo(wingTid);
        if (null == unlockInfo)
        {
            return;
        }
        if (null != unlockInfo.quenchingInfos)
        {
            // An index below the current count overwrites that point.
            if (pointIndex < unlockInfo.quench_point_conut)
            {
                unlockInfo.quenchingInfos[pointIndex].type   = type;
                unlockInfo.quenchingInfos[pointIndex].value  = value;
            }
            else if (pointIndex == unlockInfo.quench_point_conut)
            {
                // An index equal to the count appends a point while the config allows more; with a
                // count of 2, index 2 and quench_point_count 3 a third point is added and the
                // count becomes 3.
                if (pointIndex >= config.quench_point_count)
                {
                    return;
                }
                UEGSS2CWingInfo.QuenchInfo info = new UEGSS2CWingInfo.QuenchInfo();
                info.type               = type;
                info.value              = value;
                unlockInfo.quenchingInfos.Add(info);
                unlockInfo.quench_point_conut   += 1;
            }
            else
            {
                // An index beyond the count would leave a gap, so it is logged and dropped.
                BelraVex.UELogMan.LogError("Wrong QuenchingPoint Index: " + pointIndex + " for Wing: "
                                           + wingTid, BelraVex.LoggerFile.LF_DEFAULT);
                return;
            }
        }
    }

    // 获得战翼数据
    public WingInfo.UnLock GetWinginfo(int Tid)
    {
        // Returns null for a held wing that is not OK, unlike GetUnlockInfo.
        if (mInfo == null)
        {
            return null;
        }
        return mInfo.GetWingInfo(Tid);
    }

    // 获取战翼某件到期时间
    public uint GetActiveTimeStamp(uint wingID)
    {
        // Returns 0 when the wing has no time entry, the same value as a permanent entry.
        uint stamp = 0;
        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (wingID == mInfo.lstTimeInfo[i].id)
            {
                stamp = mInfo.lstTimeInfo[i].timeStamp;
                break;
            }
        }
        return stamp;
    }
    // 该战翼可被出战
    public bool CanCurWingBeCalled(int wingID)
    {
        // A wing is callable only when it has a config and a local record in OK state.
        bool flag = false;
        WING_CONFIG wingCfg = UEDataUtil.GetWingConfig((uint)wingID);
        if ( null == wingCfg)
        {
            return flag;
        }
        WingInfo.UnLock info = GetUnlockInfo(wingID);
        if (info != null && info.state == WING_STATE.WING_STATE_OK)
        {
            flag = true;
        }
        return flag;
    }
    // 获取某战翼的信息
    public WingInfo.UnLock GetUnlockInfo(int id)
    {
        // Returns the first entry with this id in any state, or null.
        for (int i = 0; i < mInfo.lstUnlock.Count; i++)
        {
            if (mInfo.lstUnlock[i].id == id)
            {
                return mInfo.lstUnlock[i];
            }
        }
        return null;
    }
    // 获取某翅膀属性配置
    public WING_UPGRADE_CONFIG GetUpgradeConfigByID(int id)
    {
        WING_CONFIG wingCfg = UEDataUtil.GetWingConfig((uint)id);
        if (null == wingCfg)
        {
            return null;
        }
        WING_UPGRADE_CONFIG upCfg = UEDataUtil.GetWingUpgradeConfig(wingCfg.upgrade_tid);
        return upCfg;
    }
    // 到期时间为0即永久有效
    public bool BeAcitveTimeLimit(int id)
    {
        // True when there is no time entry or the stamp is 0; a positive stamp makes it false.
        bool flag = true;
        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (id == mInfo.lstTimeInfo[i].id)
            {
                if (mInfo.lstTimeInfo[i].timeStamp > 0)
                {
                    flag = false;
                    break;
                }
            }
        }
        return flag;
    }
    // 根据战翼ID获取到战翼属性的总行数
    public int GetWingAttrOpenNum(int id)
    {
        // The id goes straight to GetWingUpgradeConfig as an upgrade config id, not through
        // GetWingConfig.
        WING_UPGRADE_CONFIG config = UEDataUtil.GetWingUpgradeConfig((uint)id);
        if (null == config)
        {
            return 0;
        }
        int openNum = 0;
        for (int i = 0; i < config.attr_item.Length; i++)
        {
            if (config.attr_item[i].is_open_attr > 0)
            {
                openNum++;
            }
        }
        return openNum;
    }
    // 该战翼的前置战翼是否已解锁
    public bool IsFrontOK(uint id)
    {
        // True only for a held wing in OK state; UPGRADE or BREAK does not count.
        bool flag = false;
        for (int i = 0; i < mInfo.lstUnlock.Count; i++)
        {
            if ((uint)(mInfo.lstUnlock[i].id) == id && mInfo.lstUnlock[i].state == WING_STATE.WING_STATE_OK)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }
    // 获得非永久的战翼个数
    public int GetTimeActiveNum()
    {
        // Entries with a stamp of 0 are not counted.
        int count = 0;
        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (mInfo.lstTimeInfo[i].timeStamp > 0)
            {
                count++;
            }
        }
        return count;
    }

    // 接收限时战翼的到期时间信息
    public void SetWingTimeLimitActiveInfo(UEGSS2CWing_Time_Limit_Active cmd)
    {
        // Entries are replaced by id or appended, so each wing has at most one time entry.
        for (int i = 0; i < cmd.num; i++)
        {
            WingInfo.TimeInfo info = new WingInfo.TimeInfo();
            info.id = (uint)cmd.info[i].ID;
            info.timeStamp = (uint)cmd.info[i].timeStamp;
            bool flag = false;
            for (int j = 0; j < mInfo.lstTimeInfo.Count; j++)
            {
                if (mInfo.lstTimeInfo[j].id == info.id)
                {
                    flag = true;
                    mInfo.lstTimeInfo[j] = info;
                    break;
                }
            }
            if (!flag)
            {
                mInfo.lstTimeInfo.Add(info);
            }
        }

        // Only a single-entry message updates state and the dialog.
        if (cmd.num == 1)
        {
            //处理限时服务器发的消息 更新翅膀的状态
            //把之前的出战状态的翅膀修改为  战翼删除了
            if (cmd.info[0].timeStamp == 0)
            {
                if (!CanCurWingBeCalled((int)(UEGlobal.GetHostPlayer().WingID)))
                {
                    for (int i = 0; i < mInfo.lstUnlock.Count; i++)
                    {
                        if (CanCurWingBeCalled(mInfo.lstUnlock[i].id)
                            && (UEGlobal.GetHostPlayer().WingID != (uint)mInfo.lstUnlock[i].id))
                        {
                            UEGlobal.GetHostPlayer().WingID = (uint)mInfo.lstUnlock[i].id;
                            break;
                        }
                    }
                }
            }
            DlgWing wing = UEGlobal.GetUIMan().GetDialog<DlgWing>();
            if (wing != null)
            {
                wing.UpdateLeftScroll();
                wing.SetLimitActiveShow(cmd.info[0].ID);
            }
        }
    }

    // 战翼按id比较排序
    private int     SortByIndex (WingInfo.UnLock info1, WingInfo.UnLock info2)
    {
        // Positions come from the UI wing list; an id not in the list keeps -1 and so sorts first.
        int pos1 = -1;
        int pos2 = -1;
        List<UIDataWing> lst = UIDataUtil.GetLstWing();

        for (int i = 0; i < lst.Count; ++i)
        {
            if (info1.id == lst[i].tid)
            {
                pos1 = i;
            }
            if (info2.id == lst[i].tid)
            {
                pos2 = i;
            }
        }

        // Returns -1 when info1 comes earlier and 1 otherwise, including equal positions;
        // positions 3 and 1 give 1.
        return pos1 < pos2 ? -1 : 1;
    }

    //  翅膀能否限时激活
    public bool CanWingBeTimeActive(uint wingID)
    {
        //  无配置、已限时激活、已解锁
        if (GetUnlockInfo((int)wingID) != null)
        {
            // A wing already held cannot be activated for a limited time.
            return false;
        }

        bool flag = BeInTimeLimitActiveList((int)wingID);
        if (flag)
        {
            return false;
        }

        //  获取限时任务要求
        uint firstTimeLimitTaskId   = UEDataUtil.GetWingConfig(wingID).time_limit_active[0].time_limit_active_task_tid;
        uint firstTimeLimitTaskNum  = UEDataUtil.GetWingConfig(wingID).time_limit_active[0].time_limit_active_task_cnt;
        uint secondTimeLimitTaskId  = UEDataUtil.GetWingConfig(wingID).time_limit_active[1].time_limit_active_task_tid;
        uint secondTimeLimitTaskNum = UEDataUtil.GetWingConfig(wingID).time_limit_active[1].time_limit_active_task_cnt;
        UEHostTask hostTask         = UEGlobal.GetHostTaskMan();
        if (null == hostTask)
        {
            return false;
        }

        //  Firstly Judge whether FirstTimeLimitActive is Completed
        bool firstTimeFlag = false;
        // With a first task id of 0, firstTimeFlag stays false and the method returns false.
        if (0 < firstTimeLimitTaskId)
        {
            UETaskDef.UETask oneTask = UEGlobal.GetTaskMan().GetTaskTempByID(firstTimeLimitTaskId);
            if (null == oneTask)
            {
                return false;
            }
            if (hostTask.GetTaskCompleteCount(firstTimeLimitTaskId) >= firstTimeLimitTaskNum)
            {
                firstTimeFlag = true;
            }
        }
        //  Secondly Judge whether SecondTimeLimitActive is OK
        bool secondTimeFlag = false;
        // A second task id of 0 means there is no second requirement, so it counts as met.
        if (0 < secondTimeLimitTaskId)
        {
            UETaskDef.UETask oneTask = UEGlobal.GetTaskMan().GetTaskTempByID(secondTimeLimitTaskId);
            if (null == oneTask)
            {
                return false;
            }
            if (hostTask.GetTaskCompleteCount(secondTimeLimitTaskId) >= secondTimeLimitTaskNum)
            {
                secondTimeFlag = true;
            }
        }
        else
        {
            secondTimeFlag = true;
        }
        return firstTimeFlag && secondTimeFlag;
    }
    //  能否解锁该翅膀
    public bool CanWingUnlock(uint wingID)
    {
        //获取已解锁
        WingInfo.UnLock info = GetUnlockInfo((int)wingID);
        // A wing already held cannot be unlocked again.
        if (info != null)
        {
            return false;
        }

        WING_CONFIG tmpConfig = UEDataUtil.GetWingConfig(wingID);
        if (null == tmpConfig)
        {
            return false;
        }
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (null == hostTask)
        {
            return false;
        }
        UEHostPlayer host = UEGlobal.GetHostPlayer();

        //  Firstly Judge whether Front Task is OK
        if (tmpConfig.unlock_front_id > 0)
        {
            if (!IsFrontOK(tmpConfig.unlock_front_id))
            {
                return false;
            }
        }
        //  Secondly Judge Level 
        if (null != host)
        {
            if (host.Level < tmpConfig.unlock_level)
            {
                return false;
            }
        }
        //  Thirdly Judge whether Mission can be unlocked
        if (tmpConfig.unlock_task_id > 0)
        {
            if (null != hostTask && hostTask.GetTaskCompleteCount(tmpConfig.unlock_task_id) < tmpConfig.unlock_task_cnt)
            {
                return false;
            }
        }
        return true;
    }
    // 可进行战翼升级或进阶
    public bool CanWingUpgradeOrBreak(uint id)
    {
        // Wings with no local record or no upgrade config return false.
        WingInfo.UnLock info = GetUnlockInfo((int) id);
        if (null == info)
        {
            return false;
        }

        WING_UPGRADE_CONFIG upgradeCfg = GetUpgradeConfigByID((int)id);
        if (null == upgradeCfg)
        {
            return false;
        }

        // While training, the check uses the item requirement on the row chosen by item_index.
        if (info.state == WING_STATE.WING_STATE_UPGRADE)
        {
            /// 物品不足
            int tmpPackNum = null != UEGlobal.GetHostPackSet() ? UEGlobal.GetHostPackSet().GetItemNum( (uint)upgradeCfg.up_req_item[info.item_index].up_req_item_tid ) : 0;
            if (tmpPackNum < upgradeCfg.up_req_item[info.item_index].up_req_item_num)
            {
                return false;
            }
            return true;
        }
        else if (info.state == WING_STATE.WING_STATE_BREAK)
        {
            // At a break-through, both the activation item count and the money check must pass.
            int tmpItemNum = (null != UEGlobal.GetHostPackSet() ? UEGlobal.GetHostPackSet().GetItemNum(upgradeCfg.active_need_item_id) : 0);
            int needItemNum = upgradeCfg.active_need_item_num;
            if (tmpItemNum >= needItemNum && (null != UEGlobal.GetHostTreasure()) && UEGlobal.GetHostTreasure().CheckMoney(upgradeCfg.active_need_money))
            {
                return true;
            }
        }
        // OK wings, and any state besides UPGRADE or BREAK, fall through to false.
        return false;
    }

    /// <summary>
    /// 是否持有元素战翼
    /// </summary>
    /// <returns></returns>
    public bool DoesHostHaveAnyElementWing()
    {
        // Ownership is judged by the pack count of each element wing tid; with no pack set every
        // count is 0.
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (null != config)
        {
            int[] array = config.element_wing_tid;
            if (null != array )
            {
                for (int i = 0; i < array.Length; ++i)
                {
                    int tmpValue = null != UEGlobal.GetHostPackSet() ? UEGlobal.GetHostPackSet().GetItemNum((uint)array[i]) : 0;
                    if (tmpValue > 0)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 战翼升阶编号
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public static string GetWingStageString(uint stage)
    {
        // stage is unsigned, so this branch is taken only for 0 and gives the plain stage string.
        if (stage <= 0)
        {
            return UEGlobal.GetString("WING_STAGE");
        }
        else
        {
            // Any positive stage is inserted into the WING_LEVEL_DES format string.
            return string.Format(UEGlobal.GetString("WING_LEVEL_DES"), stage);
        }
    }

    // 判断战翼是否属于限时激活列表
    public bool BeInTimeLimitActiveList(int id)
    {
        // Any entry counts, whatever its stamp, unlike BeAcitveTimeLimit.
        bool flag = false;
        for (int i = 0; i < mInfo.lstTimeInfo.Count; i++)
        {
            if (id == mInfo.lstTimeInfo[i].id)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }

    #region 辅助类,客户端战翼信息
    /// <summary>
    /// 战翼的辅助类,客户端
    /// </summary>
    public class WingInfo
    {
        // 当前战翼ID
        public int curID;
        // 即将替换的战翼ID
        public int curSwitchID;
        // 战翼信息
        public List<UnLock> lstUnlock = new List<UnLock>();
        // 战翼到期信息
        public List<TimeInfo> lstTimeInfo = new List<TimeInfo>();

        #region Methods
        /// <summary>
        /// 获得战翼信息
        /// </summary>
        public UnLock GetWingInfo(int wingID)
        {
            // Only OK records match, so a wing in UPGRADE or BREAK gives null.
            if (null != lstUnlock)
            {
                for (int i = 0; i < lstUnlock.Count; ++i)
                {
                    if (null != lstUnlock[i] && wingID == lstUnlock[i].id
                        && WING_STATE.WING_STATE_OK == lstUnlock[i].state)
                    {
                        return lstUnlock[i];
                    }
                }
            }
            return null;
        }
        #endregion

        #region Data Struct
        // 战翼信息
        public class UnLock
        {
            // 代表战翼的tid（id唯一标识）
            public int id;
            //ok, break, upgrade 状态
            public WING_STATE state;
            //属性值（攻击 ，防御 ，暴击 ，准确 ，
            //闪避，气血，魔法 ，霸血 ，破血,暴击伤害
            //按这个顺序依次把属性写进去）
            public int[] attrValue;
            //提示服务器本次从哪一行取需求
            public int item_index;
            //幸运值
            public int bless;
            //战翼阶数
            public int stage;
            /// <summary>
            /// 洗炼点数
            /// </summary>
            public int quench_point_conut;
            /// <summary>
            /// 洗炼点
            /// </summary>
            public List<UEGSS2CWingInfo.QuenchInfo>    quenchingInfos  = new List<UEGSS2CWingInfo.QuenchInfo>();
        }

        // 可限时战翼ID和到期时间戳
        public class TimeInfo
        {
            // Id
            public uint id;
            // 到期时间戳
            public uint timeStamp;
        }
        #endregion

    }

    #endregion

    #region propery
    /// <summary>
    /// Written by SetUnSavedQuenchingResult and cleared by IsQuenchingResultUnSaved when it is
    /// read.
    /// </summary>
    private UEGSS2CWingQuenchRe unSavedQuenchingResult = null;
    #endregion
}
