/*
 * Drives the client side of team-dungeon matchmaking on top of the shared platform bookkeeping.
 * Server replies for register, cancel, match and member status go to the base class first, which
 * updates RegisterInfoList and MatchOkInfo. This class then sorts each registration into an
 * activity, random or ordinary team dungeon and refreshes whichever dungeon, activity,
 * random-dungeon, waiting and match dialogs exist. Failed registrations become error notices,
 * team-channel chat lines or yes/no message boxes, whose callbacks open DlgStrengthPoint or
 * request a dungeon reset. Query helpers let other code ask whether a dungeon or a category is
 * currently registered.
 */
using System.Collections.Generic;
using UnityEngine;
using GNET.Common;
using GNET.Rpcdata;
using UEDef;
using UEGS;
using System;
/// <summary>
/// 组队副本管理器类
/// </summary> 
public class UETeamDungeonMan : UETeamPlatformBaseMan
{
    /// <summary>
    /// Holds the reply most recently passed to ReceiveError; each new error overwrites it before it
    /// is read.
    /// </summary>
    public GNET.PlatformRegister_Re pR;
    private static DlgMsgBox.DelegateMsgBox hc=null;
    /// <summary>
    /// Passing TEAM_INSTANCE means every base-class request carries that platform type, and base
    /// MatchOKRe opens DlgTeamMatch only because of it.
    /// </summary>
    public UETeamDungeonMan()
        :base(PlatformType.TEAM_INSTANCE)
    {
    }

    /// <summary>
    /// Both parameters are ignored; the only input is whether the global team-dungeon manager
    /// currently has a matched registration.
    /// </summary>
    public void TeamMatch(bool b, object obj)
    {
        // MatchOkInfo is non-null only after a match invite has been accepted into the base
        // bookkeeping and not yet cancelled.
        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>();
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_FAIL"), DlgTipMan.MessageType.ERROR);
        }
    }
    /// <summary>
    /// Processes a successful registration: clears conflicting registrations, lets the base record
    /// the entry, assigns its client category, then refreshes open dialogs.
    /// </summary>
    public override void RegisterRe(GNET.PlatformRegister_Re p)
    {
        //自己注册了其他类型副本，会自动取消
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            // A registration whose RandomType differs from the new reply's random_register is
            // dropped through DungeonCancel(..., false), which removes it from the list and
            // refreshes dialogs.
            if (RegisterInfoList[i].RandomType != p.random_register)
            {
                DungeonCancel(RegisterInfoList[i].instanceId, false);
            }
        }

        // The base creates the entry if absent and sets state Registered, PoolId and RandomType,
        // so GetRegisterInfo below always finds it.
        base.RegisterRe(p);
        UETeamPlatformBaseMan.RegisterInfo re = GetRegisterInfo((uint)p.tid);
        bool flag = false;
        // Activity membership takes priority: if any ActivityInfo entry has dungeonTeamID equal to
        // the reply's tid, the entry becomes ACTIVITY_INSTANCE even when RandomType is 1. For
        // example, tid 1203 listed by an activity is never classed as RANDOM_INSTANCE.
        Dictionary<int, UIDataBase> actObj = UEGlobal.GetUIDataMan().GetDataDic(UIDataType.ActivityInfo);
        if (actObj != null)
        {
            Dictionary<int, UIDataBase>.Enumerator actEnum = actObj.GetEnumerator();
            while (actEnum.MoveNext())
            {
                UIDataActivityInfo activityInfo = actEnum.Current.Value as UIDataActivityInfo;
                if (activityInfo != null && activityInfo.dungeonTeamID == p.tid)
                {
                    re.type = ClientPlatformType.ACTIVITY_INSTANCE;
                    flag = true;
                    break;
                }
            }
        }

        if (!flag)
        {
            // RandomType 1 comes straight from the reply's random_register field set by the base a
            // few lines earlier.
            if (re.RandomType == 1)
            {
                re.type = ClientPlatformType.RANDOM_INSTANCE;
            }
            else
            {
                re.type = ClientPlatformType.TEAM_INSTANCE;
            }
        }

        // DlgDungeon and DlgDungeonRandom refresh only while visible, whereas DlgActivityInfo
        // refreshes whenever the dialog object exists.
        DlgDungeon dungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        if (dungeon != null && dungeon.IsShow())
        {
            DlgDungeonCell cell = dungeon.GetDungeonCell((uint)p.tid);
            if (cell != null)
            {
                cell.RefreshTeamRegisterInfo();
            }
            dungeon.CheckRegisterFlag();
        }

        DlgActivityInfo actInfo = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
        if (actInfo != null)
        {
            actInfo.CheckTeamRegiser();
        }

        DlgDungeonRandom random = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
        if (random != null && random.IsShow())
        {
            random.RefreshRegisterState();
        }
    }

    /// <summary>
    /// In a team only the leader may cancel and others get an error notice; a player with no team
    /// (Team null) can always cancel.
    /// </summary>
    public override void DoRegisterCancel(uint dungeonId)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        // The leader test compares the team's leader id with the host player's CID.
        if (player.Team != null && player.Team.GetLeaderId() != player.CID)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_ONLY_LEADER"), DlgTipMan.MessageType.ERROR);
            return;
        }
        base.DoRegisterCancel(dungeonId);
    }

    /// <summary>
    /// The base calls the virtual DungeonCancel, so the override below already refreshes dialogs
    /// once; this method then refreshes again and closes the match dialog.
    /// </summary>
    public override void RegisterCancelRe(GNET.PlatformCancel_Re re)
    {
        base.RegisterCancelRe(re);

        DlgDungeon dungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        if (dungeon != null && dungeon.IsShow())
        {
            DlgDungeonCell cell = dungeon.GetDungeonCell((uint)re.tid);
            if (cell != null)
            {
                cell.RefreshTeamRegisterInfo();
            }
            dungeon.CheckRegisterFlag();
        }

        DlgActivityInfo actInfo = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
        if (actInfo != null)
        {
            actInfo.CheckTeamRegiser();
        }

        // Closed unconditionally, even if DungeonCancel just reopened it for another matched
        // registration.
        DlgTeamMatch match = UEGlobal.GetUIMan().GetDialog<DlgTeamMatch>();
        if (match != null)
        {
            match.Close();
        }

        DlgDungeonRandom random = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
        if (random != null && random.IsShow())
        {
            random.RefreshRegisterState();
        }
    }

    /// <summary>
    /// Adds nothing to the base handling; the base opens DlgTeamMatch for the first matched entry.
    /// </summary>
    public override void MatchOKRe(GNET.PlatformTeamInvite teamInvite)
    {
        base.MatchOKRe(teamInvite);
    }

    /// <summary>
    /// Called with isRegist false when an entry is removed and true when a broken match returns it
    /// to Registered; the base first updates the list and may reselect MatchOkInfo.
    /// </summary>
    protected override void DungeonCancel(uint tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);
        DlgDungeon dungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        if (dungeon != null && dungeon.IsShow())
        {
            DlgDungeonCell cell = dungeon.GetDungeonCell(tid);
            if (cell != null)
            {
                cell.RefreshTeamRegisterInfo();
            }
            dungeon.CheckRegisterFlag();
        }

        DlgActivityInfo actInfo = UEGlobal.GetUIMan().GetDialog<DlgActivityInfo>();
        if (actInfo != null)
        {
            actInfo.CheckTeamRegiser();
        }

        // The waiting dialog is refreshed whenever it exists, visible or not.
        DlgTeamWaiting waiting = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (waiting != null)
        {
            waiting.UpdateTeamInfo();
        }
        // If another registration is still in MatchOk, the base has pointed MatchOkInfo at it, so
        // the match dialog is reopened and shows that dungeon; otherwise the dialog is closed.
        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
        {
            DlgTeamMatch match = UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>();
            if (match != null)
            {
                match.RefreshDungeonInfo();
            }
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgTeamMatch>();
        }

        DlgDungeonRandom random = UEGlobal.GetUIMan().GetDialog<DlgDungeonRandom>();
        if (random != null && random.IsShow())
        {
            random.RefreshRegisterState();
        }
    }

    /// <summary>
    /// Runs after the base has copied the accept and wait lists and recomputed the host's
    /// Ready/AllReady state, so the dialog reads current values.
    /// </summary>
    public override void MemberStatusRe(GNET.PlatformTeamInviteStatusNotify notify)
    {
        base.MemberStatusRe(notify);
        DlgTeamMatch match = UEGlobal.GetUIMan().GetDialog<DlgTeamMatch>();
        if (match != null)
        {
            match.RefreshMemberState();
            match.RefreshBtnState();
        }
    }

    /// <summary>
    /// Beyond the base's clearing of the queue and registrations, the match dialog is also closed.
    /// </summary>
    public override void ClearAllInfo()
    {
        base.ClearAllInfo();
        UEGlobal.GetUIMan().CloseDialog<DlgTeamMatch>();
    }

    /// <summary>
    /// Turns a failed registration reply into player-facing messages chosen by retcode.
    /// </summary>
    public override void ReceiveError(GNET.PlatformRegister_Re p)
    {
        base.ReceiveError(p);
        pR = p;
        // Random registrations use a generic dungeon label; others need both the dungeon config
        // and the dungeon manager, and without either the method returns with no message at all.
        bool isRandom = pR.random_register == (sbyte)1 ? true : false;
        DYNAMIC_INSTANCE_CONFIG mConfig = UEDataUtil.GetDungeonConfig((uint)pR.tid);
        UEDungeon mDungeon = UEGlobal.GetDungeon();
        string mName = string.Empty;
        if (isRandom)
        {
            mName = UEGlobal.GetString("DUNGEON_RANDOM");
        }
        else
        {
            if (mConfig == null || mDungeon == null)
            {
                return;
            }
            mName = mDungeon.GetNameWithDiffculty(mConfig);
        }

        // True when the failing role is the reply's own roleid; that case names the host player
        // and may offer a message box.
        bool leaderFailed = p.err_role == p.roleid?true:false;
        string nName=string.Empty;
        switch ((GNET.NET_ERROR)pR.retcode)
        {
            // Out of vital: the failing host on a non-random dungeon gets a yes/no box whose OK
            // opens DlgStrengthPoint; in every case the failure also goes to team chat and an
            // error notice.
            case GNET.NET_ERROR.not_enough_vital:
                {
                    if (leaderFailed)
                    {
                        nName = UEGlobal.GetHostPlayerName();
                        if (!isRandom)
                        {
                            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_VITAL"), mName), UEGlobal.GetString("TEAM_MATCH_FAIL"), CallbackVital);
                        }
                    }
                    else
                    {
                        nName = UEGlobal.GetPlayerName(p.err_role);
                        // Name fallback: when no name is cached, the member is looked up in the
                        // reply's team. Without a team manager the method returns with no message;
                        // if the member is not found, the message is shown with an empty name.
                        if (string.IsNullOrEmpty(nName))
                        {
                            if (UEGlobal.GetTeamMan() == null)
                            {
                                return;
                            }
                            UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id);
                            if (team != null)
                            {
                                GNET.Rpcdata.TeamMember __member = team.GetMemberById(p.err_role);
                                if (__member != null)
                                {
                                    nName = __member.name.getString("UNICODE");
                                }
                            }
                        }
                    }
                    UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"), nName, UEGlobal.GetNetErrorMsg((GNET.NET_ERROR)pR.retcode), mName), UENetDef.ChatChannel.TEAM);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"), nName, UEGlobal.GetNetErrorMsg((GNET.NET_ERROR)pR.retcode), mName), DlgTipMan.MessageType.ERROR);
                    break;
                }
            // Dungeon fatigue at maximum: the failing host on a default-difficulty dungeon, or on
            // a random registration, gets a notice that no reset is possible. Other difficulties
            // offer a reset box passing tid to CallbackReset. Another member's failure shows a
            // notice naming them. Team chat gets the line in all cases.
            case GNET.NET_ERROR.dungeon_tired_percent_max:
                {
                    nName = string.Empty;
                    if (leaderFailed)
                    {
                        nName = UEGlobal.GetHostPlayerName();
                        if (!isRandom)
                        {
                            // With a null config nothing is shown to the host here, though the
                            // chat line below is still added.
                            if (mConfig!=null)
                            {
                                if (mConfig.difficulty == (int)UEDungeon.DUNGEON_GRADE.DUNGEON_GRADE_DEFULT)
                                {
                                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_MATCH_NORESET"), mName), DlgTipMan.MessageType.ERROR);
                                }
                                else
                                {
                                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_MATCH"), mName), UEGlobal.GetString("TEAM_MATCH_FAIL"), CallbackReset, (uint)pR.tid);
                                }
                            }
                        }
                        else
                        {
                            UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("MESSAGEBOX_FAIL_DETAIL_MATCH_NORESET"), mName), DlgTipMan.MessageType.ERROR);
                        }
                    }
                    else
                    {
                        nName = UEGlobal.GetPlayerName(p.err_role);
                        if (string.IsNullOrEmpty(nName))
                        {
                            if (UEGlobal.GetTeamMan() == null)
                            {
                                return;
                            }
                            UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id);
                            if (team != null)
                            {
                                GNET.Rpcdata.TeamMember __member = team.GetMemberById(p.err_role);
                                if (__member != null)
                                {
                                    nName = __member.name.getString("UNICODE");
                                }
                            }
                        }
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"), nName, UEGlobal.GetNetErrorMsg((GNET.NET_ERROR)pR.retcode), mName), DlgTipMan.MessageType.ERROR);
                    }
                    UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"), nName, UEGlobal.GetNetErrorMsg((GNET.NET_ERROR)pR.retcode), mName), UENetDef.ChatChannel.TEAM);
                    break;
                }
            // Handled separately with the required item and count from the dungeon config.
            case GNET.NET_ERROR.premise_not_enough:
                {
                    PremiseNotEnough((uint)pR.tid, pR.err_role);
                    break;
                }
            // Uses only the cached name with no team lookup, so the notice may begin with an empty
            // name.
            case GNET.NET_ERROR.has_team:
                {
                    nName =UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(nName+UEGlobal.GetString("ROLE_NOT_IN_LINE"), DlgTipMan.MessageType.ERROR);
                    break;
                }
            case GNET.NET_ERROR.queue_full:
                {
                    UEGlobal.NotifyNetError((GNET.NET_ERROR)pR.retcode);
                    break;
                }
            // The role id itself, not a name, is formatted into the notice.
            case GNET.NET_ERROR.ERR_INSUFFICIENT_POWER:
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_POWER_ERRO"),p.err_role), DlgTipMan.MessageType.ERROR);
                    break;
                }
            // Any other retcode shows the same notice and team chat line built from the failing
            // name, the network error text and the dungeon name.
            default:
                {
                    nName = string.Empty;
                    if (leaderFailed)
                    {
                        nName = UEGlobal.GetHostPlayerName();
                    }
                    else
                    {
                        nName = UEGlobal.GetPlayerName(p.err_role);
                        if (string.IsNullOrEmpty(nName))
                        {
                            if (UEGlobal.GetTeamMan() == null)
                            {
                                return;
                            }
                            UETeam team = UEGlobal.GetTeamMan().GetTeam(p.team_id);
                            if (team != null)
                            {
                                GNET.Rpcdata.TeamMember __member = team.GetMemberById(p.err_role);
                                if (__member != null)
                                {
                                    nName = __member.name.getString("UNICODE");
                                }
                            }
                        }
                    }
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"), nName, UEGlobal.GetNetErrorMsg((GNET.NET_ERROR)pR.retcode), mName), DlgTipMan.MessageType.ERROR);
                    UEGlobal.AddChatMessage(string.Format(UEGlobal.GetString("BROADCST_FAIL_DETAIL_MATCH"), nName, UEGlobal.GetNetErrorMsg((GNET.NET_ERROR)pR.retcode), mName), UENetDef.ChatChannel.TEAM);
                    break;
                }
        }
    }
    /// <summary>
    /// Message-box callback: OK opens DlgStrengthPoint; the extra arguments are ignored.
    /// </summary>
    public void CallbackVital(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>();
        }
    }

    /// <summary>
    /// Message-box callback from the fatigue error; tid must be the boxed uint passed when the box
    /// was opened, or the cast fails.
    /// </summary>
    public void CallbackReset(DlgMsgBox.MB_BUTTON btn, object tid = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            uint _id = (uint)tid;
            DYNAMIC_INSTANCE_CONFIG _conf = UEDataUtil.GetDungeonConfig(_id);
            UEDungeon mDungeon = UEGlobal.GetDungeon();
            if (mDungeon == null || _conf == null)
                return;

            // The reset goes ahead only if CheckDungeonReset(_id, true) allows it.
            if (mDungeon.CheckDungeonReset(_id, true))
            {
                // The price is for the next reset of this difficulty: after 2 resets, the price
                // for reset 3 is looked up.
                long price = mDungeon.GetResetPrice((UEDungeon.DUNGEON_GRADE)_conf.difficulty, mDungeon.GetDifficultyResetTime(_conf.difficulty) + 1);
                // With the cash double-check switch on, a second OK/Cancel box shows the price and
                // gets _id back as param1; otherwise the reset command is sent at once.
                if (UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CASHPAY_DOUBLECHECK))
                {
                    string mConfirmMsg = string.Format(UEGlobal.GetString("CASH_PAY_CONFIRM_DUNGEONRESET"), price);
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, mConfirmMsg, string.Empty, delegate (DlgMsgBox.MB_BUTTON whickBtn, System.Object param1, System.Object param2, System.Object param3)
                    {
                        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
                            UEC2SCmd.CmdResetInstanceTimes((uint)param1);
                    }, _id);
                }
                else
                {
                    UEC2SCmd.CmdResetInstanceTimes(_id);
                }
            }
        }
    }
    /// <summary>
    /// Shown only when the dungeon config names a premise item with id above 0 and the dungeon
    /// manager exists; otherwise nothing is reported.
    /// </summary>
    public void PremiseNotEnough(uint tid,long who)
    {
        DYNAMIC_INSTANCE_CONFIG _Config = UEDataUtil.GetDungeonConfig(tid);
        UEDungeon mDungeon = UEGlobal.GetDungeon();
        if (_Config!=null && _Config.premise_item!=null && _Config.premise_item.id>0 && mDungeon!=null)
        {
            string _itemName = UEDataUtil.GetItemName((uint)_Config.premise_item.id);
            // The host gets a first-person message; for any other role the message names that role
            // via GetPlayerName.
            if (who == UEGlobal.GetHostPlayerID())
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("NOT_ENOUGH_PREMISE"),_itemName, _Config.premise_item.count, mDungeon.GetNameWithDiffculty(_Config)), DlgTipMan.MessageType.ERROR);
            }
            else
            {
                string _leaderName = UEGlobal.GetPlayerName(who);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("DUNGEON_MEMBER_NOTENOUGH_PREMISE"), _leaderName, _itemName,_Config.premise_item.count,mDungeon.GetNameWithDiffculty(_Config)), DlgTipMan.MessageType.ERROR);
            }
        }
    }
    /// <summary>
    /// Checks category only, whatever the entry's state.
    /// </summary>
    public bool IsHaveRegistType(ClientPlatformType clientType)
    {
        for (int i = 0; i < RegisterInfoList.Count;i++ )
        {
            if (RegisterInfoList[i].type == clientType)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Needs category, instance id and a state other than UnRegister to all match; tid is widened
    /// for the comparison, so a negative tid never matches.
    /// </summary>
    public bool IsRegisteDungeon(int tid, UETeamPlatformBaseMan.ClientPlatformType type)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].type==type&&RegisterInfoList[i].instanceId == tid && RegisterInfoList[i].state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
            {
                return true;
            }
        }
        return false;
    }
}
