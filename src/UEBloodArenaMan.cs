/*
 * Manages registration to a team arena that has exactly one register id, so it keeps at most one
 * RegisterInfo. RegisterRe replaces the list with a single entry and RemoveRegisterInstace clears
 * it, while GetRegisterInfo, RegisterContain and GetArenaState read element 0 whatever tid they
 * get. The expected flow is CheckCanRegister, then BloodArenaRegister, which warns on a bad ping
 * before calling DoRegister; server replies then drive the matching and registration dialogs.
 * Static members cache the arena config and today's pass bitmask, which IsBloodArenaFinish and
 * GetBloodArenaFinishState count section by section. Section configs are loaded lazily per index.
 */
using GNET;
using System;
using DlgMgr;

// 嗜血竞技场
public class UEBloodArenaMan : UETeamPlatformBaseMan
{
	public const uint BLOOD_INSTANCE_ID = 9681;		//这个是副本培训表的ID，也是Register的ID.目前只有少民-3v3 
	public const uint BLOOD_CONFIG_ID = 9672;		//这个是嗜血副本的config ID，用来获得通用变量

    /// <summary>
    /// Shared by every instance of the manager. GetBloodArenaConfig fills it on the first lookup
    /// that returns a config and retries on later calls while it is still null.
    /// </summary>
    private static BLOOD_ARENA_CONFIG blood_config = null;
    /// <summary>
    /// Filled lazily per index by GetBloodArenaSectionConfig; its length is section_count, fixed in
    /// the constructor.
    /// </summary>
    private BLOOD_ARENA_SECTION_CONFIG[] section_configs = null;
    /// <summary>
    /// This default size is kept only when the arena config cannot be read during construction.
    /// </summary>
    private int section_count = 8;

    /// <summary>
    /// Resets the static pass data, so creating a manager discards any earlier UpdatePassData
    /// values. With a config, the section array is sized by section_num, e.g. 5 sections gives five
    /// slots. Without one, the token rate falls back to 1 and the array gets the default 8 slots.
    /// </summary>
    public UEBloodArenaMan() : base(UETeamPlatformBaseMan.PlatformType.BLOOD_INSTANCE)
    {
        passdata = 0;
        passdata_today = 0;

        // 给加入战场提供货比量
        BLOOD_ARENA_CONFIG config = GetBloodArenaConfig();
        if (config != null)
        {
            Cash_Per_Token = config.bind_cash_per_token;
            section_count = config.section_num;
            section_configs = new BLOOD_ARENA_SECTION_CONFIG[section_count];
        }
        else
        {
            Cash_Per_Token = 1;
        }

        // section_configs is still null here only when the config was missing, so the lookup
        // methods always get an allocated array.
        if (section_configs == null)
        {
            section_configs = new BLOOD_ARENA_SECTION_CONFIG[section_count];
        }
    }

    /// <summary>
    /// CheckCanRegister rejects a team with more members than this; smaller teams and solo players
    /// pass this check.
    /// </summary>
    public const int MaxTeamMember = 3;

    /// <summary>
    /// IsInBloodArenaInstance compares this map id with the current world's InstanceID; it is
    /// separate from BLOOD_INSTANCE_ID, which is the register id.
    /// </summary>
    public const int BLOOD_MAP_ID = 177;

    // 每个绑定金币货比多少点令牌
    public static int Cash_Per_Token = 1;


    /// <summary>
    /// Cancelling is refused with a message in the MatchOk, Ready and AllReady states, and an
    /// unregistered host returns silently. In a team only the leader may cancel; a solo host or the
    /// leader sends the cancel for the single register id.
    /// </summary>
    public void BloodArenaCancel()
    {
        if (UEGlobal.GetBloodArenaMan().GetArenaState() == TeamPlatform_STATE.MatchOk ||
          UEGlobal.GetBloodArenaMan().GetArenaState() == TeamPlatform_STATE.Ready ||
          UEGlobal.GetBloodArenaMan().GetArenaState() == TeamPlatform_STATE.AllReady)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_CANCEL_ERRO"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (UEGlobal.GetBloodArenaMan().GetArenaState() == TeamPlatform_STATE.UnRegister)
        {
            return;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.Team != null && hostPlayer.Team.GetLeaderId() != hostPlayer.CID)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_ONLY_LEADER"), DlgTipMan.MessageType.ERROR);
            return;
        }
        DoRegisterCancel(BLOOD_INSTANCE_ID);
    }
    
       
    /// <summary>
    /// Does not run CheckCanRegister itself. The comparison relies on PING_STATE ordering, so BAD
    /// and any later value trigger an OK/Cancel warning whose callback registers. A missing
    /// LocalInfo leaves the ping at GOOD and registers directly, and without a game object nothing
    /// happens.
    /// </summary>
    public void BloodArenaRegister()
   {
        if (UEGlobal.GetGame() != null)
        {
            UELocalInfo localInfo = UEGlobal.GetGame().LocalInfo;
            PING_STATE ping = PING_STATE.GOOD;
            if (localInfo != null)
            {
                float num = 0;
                ping = localInfo.GetPingPercent(ref num);
            }
            if (ping >= PING_STATE.BAD)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                UEGlobal.GetString("BLOOD_LOW_NET"),
                UEGlobal.GetString("BLOOD_WAR"),
                RegisterConfirm);
            }
            else
            {
                DoRegister(BLOOD_INSTANCE_ID);
            }
        }
    }

    /// <summary>
    /// Callback for the bad-ping warning: only OK goes on to register, and any other button drops
    /// the request.
    /// </summary>
    void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoRegister(BLOOD_INSTANCE_ID);
        }
    }

    //是否能够加入决战
    public bool CheckCanRegister()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.Team != null)
        {
            if (hostPlayer.Team.GetLeaderId() != hostPlayer.CID)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_ONLY_LEADER_REGISTER"),  DlgTipMan.MessageType.ERROR);
                return false;
            }
            else if (hostPlayer.Team.memberList.Count > MaxTeamMember)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("BLOOD_TOOMUCH_MEMBER"), MaxTeamMember),  DlgTipMan.MessageType.ERROR);
                return false;
            }
            else
            {
				// Counts members whose line_id is 0 and joins their names, the first without a
				// separator and each later one after a comma. For example, offline members A and B
				// produce "A，B" followed by the not-online text.
				string destName = string.Empty;
				int offline_member_cout = 0;
                for (int i = 0; i < hostPlayer.Team.memberList.Count; i++)
                {
                    if (hostPlayer.Team.memberList[i].line_id == 0)
					{
						offline_member_cout++;
						if(offline_member_cout ==1)
						{
							destName += hostPlayer.Team.memberList[i].name.getString("UNICODE");
						}
						else
						{
							destName += "，";
							destName += hostPlayer.Team.memberList[i].name.getString("UNICODE");
						}
					}
                }
                if (offline_member_cout != 0)
                {
                    destName += UEGlobal.GetString("BLOOD_TEAMMATE_NOTONLINE");
                    UEGlobal.ShowNotify(destName,  DlgTipMan.MessageType.ERROR);
                    return false;
                }
            }
        }
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_REGIST_ERRO_INDUNGEON"),  DlgTipMan.MessageType.ERROR);
            return false;
        }

		UEDungeon dungeon = UEGlobal.GetDungeon();
		if( dungeon != null && dungeon.CheckRegister( BLOOD_INSTANCE_ID ) != (uint)ET.ERR.SUCCESS )
		{
			return false;
		}

        if (GetArenaState() != TeamPlatform_STATE.UnRegister)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Does not call the base handler. The list is replaced by one Registered entry for
    /// BLOOD_INSTANCE_ID whatever tid the reply carries, stamped with the current time and the
    /// reply's pool id.
    /// </summary>
    public override void RegisterRe(PlatformRegister_Re p)
    {
        RegisterInfoList.Clear();
        RegisterInfo info = new RegisterInfo();
        info.instanceId = BLOOD_INSTANCE_ID;
        info.state = TeamPlatform_STATE.Registered;
        info.type = ClientPlatformType.BLOOD_INSTANCE;
        info.BeginTime = UETimeUtil.GetTime();
        info.PoolId = p.pool_id;
        RegisterInfoList.Add(info);
    }

    /// <summary>
    /// After the base handler, the match dialog is closed and the registration dialog is re-shown,
    /// so it reflects the cancelled state.
    /// </summary>
    public override void RegisterCancelRe(PlatformCancel_Re re)
    {
        if (re.tid == 0 && RegisterInfoList.Count > 0)
        {
            re.tid = (int)RegisterInfoList[0].instanceId;
        }
        base.RegisterCancelRe(re);
		
		// 嗜血竞技场取消报名 关闭匹配界面
        DlgVision3V3Match dlgMatching = UEGlobal.GetUIMan().GetDialog<DlgVision3V3Match>();
        if (dlgMatching != null)
        {
            dlgMatching.Close();
        }

        //自己取消要能刷新报名界面
        DlgVision3V3 dlgbloodArena = UEGlobal.GetUIMan().GetDialog<DlgVision3V3>();
        if (dlgbloodArena != null)
        {
            dlgbloodArena.OnShow();
        }
    }

    /// <summary>
    /// The registration dialog is refreshed before the error is reported, whatever the code. Only
    /// the offline case builds its own text from p.err_role; every other code, listed or not, goes
    /// through NotifyNetError.
    /// </summary>
    public override void ReceiveError(PlatformRegister_Re p)
    {
        base.ReceiveError(p);

		// 刷新个状态
		DlgVision3V3 dlgbloodArena = UIManager.Instance.GetDialog<DlgVision3V3>();
		if(dlgbloodArena != null)
		{
			dlgbloodArena.OnShow();
		}
        switch (p.retcode)
        {
            case ET.ERR.ERR_ARENA_MIN_NUM:
                {
					UEGlobal.NotifyNetError((NET_ERROR)p.retcode); //报名失败原因
                    break;
                }
			// 只报了1个人
			case ET.ERR.ERR_BLOOD_ARENA_MIN_TEAM_NUM:
			{
					UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                    break;
			}
				// 队伍成员的等级超过了
			case ET.ERR.ERR_ARENA_MEMBER_TOO_HIGH_LEVEL:
			{
					UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                    break;
			}
            case ET.ERR.ERR_ARENA_MEMBER_OFFLINE:
                {
                    string name = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(name + UEGlobal.GetString("ROLE_NOT_IN_LINE"),  DlgTipMan.MessageType.ERROR);
                    break;
                }

            case ET.ERR.ERR_MAX_WAIT:
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;

            case ET.ERR.ERR_ARENA_MIN_LEVEL:
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;

            default:
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;
        }
    }

    /// <summary>
    /// After the base cancel handling, refreshes the team waiting dialog and closes the match
    /// dialog if it is open.
    /// </summary>
    protected override void DungeonCancel(uint tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);
        //报名界面
        DlgTeamWaiting teamWait = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (teamWait != null)
        {
            teamWait.UpdateTeamInfo();
        }

        // 组队匹配界面
        DlgVision3V3Match dlgMatching = UEGlobal.GetUIMan().GetDialog<DlgVision3V3Match>();
        if (dlgMatching != null)
        {
            dlgMatching.Close();
        }
    }

    /// <summary>
    /// When the match dialog is already open, its accept list is cleared and every invited member
    /// goes onto the wait list before it is re-shown. When it was closed, it is opened instead and
    /// MatchOkInfo is left as the base handler set it.
    /// </summary>
    public override void MatchOKRe(PlatformTeamInvite teamInvite)
    {
        base.MatchOKRe(teamInvite);

        //检查血族匹配界面是否显示
        DlgVision3V3Match dlg = UEGlobal.GetUIMan().GetDialog<DlgVision3V3Match>();
        if (dlg == null)
        {
            dlg = UEGlobal.GetUIMan().OpenDialog<DlgVision3V3Match>();
        }
        else
        {
            if (MatchOkInfo != null)
            {
                MatchOkInfo.Acceptlist = null;
                MatchOkInfo.Waitlist = teamInvite.member_list;
            }
            dlg.OnShow();
        }
    }

    /// <summary>
    /// Ready states are redrawn only while the match dialog is open; otherwise only the base
    /// handler's update happens.
    /// </summary>
    public override void MemberStatusRe(PlatformTeamInviteStatusNotify notify)
    {
        base.MemberStatusRe(notify);
        DlgVision3V3Match dlg = UEGlobal.GetUIMan().GetDialog<DlgVision3V3Match>();
        if (dlg != null)
        {
            dlg.UpdataReadyInfo();
        }
    }

    /// <summary>
    /// After the base handling, tells the host that a matched member rejected the invite.
    /// </summary>
    public override void MemberRejectRe(PlatformTeamInviteRejectNotify notify)
    {
        base.MemberRejectRe(notify);

        UEGlobal.ShowNotify(UEGlobal.GetString("BLOOD_MEMBER_CANCEL"), DlgTipMan.MessageType.ERROR);
    }

    /// <summary>
    /// The tid is ignored: with a single registration, removing any instance empties the whole
    /// list.
    /// </summary>
    protected override void RemoveRegisterInstace(uint tid)
    {
        RegisterInfoList.Clear();
    }

    /// <summary>
    /// Besides the base reset, closes the kill dialog and the three arena dialogs for matching,
    /// registration and explanation.
    /// </summary>
    public override void ClearAllInfo()
    {
        base.ClearAllInfo();

        DlgChaosBattleKill dlgKill = UIManager.Instance.GetDialog<DlgChaosBattleKill>();
        if (dlgKill != null)
        {
            dlgKill.Close();
        }
        UEGlobal.GetUIMan().CloseDialog<DlgVision3V3Match>();
        UEGlobal.GetUIMan().CloseDialog<DlgVision3V3>();
        UEGlobal.GetUIMan().CloseDialog<DlgVision3V3Explain>();
    }

	// 返回血族战场的状态
    public TeamPlatform_STATE GetArenaState()
    {
        if (RegisterInfoList.Count == 0)
        {
            return TeamPlatform_STATE.UnRegister;	// 如果未注册
        }
        return RegisterInfoList[0].state;	//返回注册的状态
    }

	// 是否报名了血族战场 
    public bool IsRegisteDungeon()
    {
        if (RegisterInfoList.Count > 0 && RegisterInfoList[0].instanceId == BLOOD_INSTANCE_ID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignores tid and returns the single entry, or null when nothing is registered.
    /// </summary>
    protected override RegisterInfo GetRegisterInfo(uint tid)
    {
        if (RegisterInfoList.Count > 0)
        {
            return RegisterInfoList[0];
        }
        return null;
    }

    /// <summary>
    /// Ignores tid, so any registration counts as containing every tid.
    /// </summary>
    public override bool RegisterContain(uint tid)
    {
        if (RegisterInfoList.Count > 0)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// When the data manager is missing, returns the cached value, possibly null, without trying to
	/// load. A null lookup result is not remembered, so the next call queries again.
	/// </summary>
	public static BLOOD_ARENA_CONFIG GetBloodArenaConfig()
	{
		if (blood_config == null && UEGlobal.GetDataMan() != null)
		{
			DATA_TYPE datatype;
			blood_config = UEGlobal.GetDataMan().GetData(BLOOD_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG, out datatype) as BLOOD_ARENA_CONFIG;
			
			return blood_config;
		}
		return blood_config;
	}

    /// <summary>
    /// The index must lie in [0, section_count). A filled slot is returned directly; an empty slot
    /// is filled by looking up config.section_infos[index].id, but only while index is also below
    /// config.section_num. With section_num 5, index 3 loads and caches section_infos[3].id, while
    /// index 5 returns null. A failed lookup leaves the slot null and is retried next time; with no
    /// data manager the empty slot's null is returned.
    /// </summary>
    public BLOOD_ARENA_SECTION_CONFIG GetBloodArenaSectionConfig(int index)
    {
        if (index < 0 || index >= section_count)
        {
            return null;
        }

        if (section_configs[index] == null)
        {
            if (UEGlobal.GetDataMan() != null)
            {
                // 根据索引号和 BLOOD_ARENA_CONFIG::section_infos 拿到 id id再放到
                BLOOD_ARENA_CONFIG config = GetBloodArenaConfig();
                if (config != null && index < config.section_num)
                {
                    DATA_TYPE datatype;
                    section_configs[index] = UEGlobal.GetDataMan().GetData(config.section_infos[index].id, ID_SPACE.ID_SPACE_CONFIG, out datatype) as BLOOD_ARENA_SECTION_CONFIG;
                    return section_configs[index];
                }

                return null;
            }
        }

        return section_configs[index];
    }

    long[] npc_sorted_ids = null;
    /// <summary>
    /// Linear search of the config's buff icon list that skips null entries. It returns the icon_id
    /// of the first entry whose buff_id matches, and 0 when there is no config, no list or no
    /// match.
    /// </summary>
    public static int GetBuffSpecailIconId(int buffid)
    {
        int iconID = 0;
        BLOOD_ARENA_CONFIG config = GetBloodArenaConfig();
        if (config != null)
        {
            if (config.bufficons != null)
            {
                for (int i = 0; i < config.bufficons.Length; i++)
                {
                    if (config.bufficons[i] != null)
                    {
                        if (config.bufficons[i].buff_id == buffid)
                        {
                            iconID = config.bufficons[i].icon_id;
                            return iconID;
                        }
                    }
                }
            }
        }
        return iconID;
    }

    string[] npc_sorted_names = null;


    /// <summary>
    /// Static bitmasks written only by UpdatePassData and reset by the constructor;
    /// IsBloodArenaFinish and GetBloodArenaFinishState count bit i as section i.
    /// </summary>
    private static long passdata = 0;
    private static long passdata_today = 0;
    /// <summary>
    /// A null message leaves both masks unchanged.
    /// </summary>
    public static void UpdatePassData(UEGSS2CBloodArenaPASSDATA data)
    {
        if (data != null)
        {
            passdata = data.pass;
            passdata_today = data.pass_today;
        }
    }

    public static long GetPassData()
    {
        return passdata;
    }

    public static long GetPassDataToday()   // 今天占领了几段战场
    {
        return passdata_today;
    }

    /// <summary>
    /// Counts the set bits among the lowest section_num bits of today's mask and is true only when
    /// all of them are set. With 3 sections, mask 0b111 gives 3 and true, while 0b101 gives 2 and
    /// false; bits at or above section_num are ignored. A zero mask or a missing config returns
    /// false at once.
    /// </summary>
    public static bool IsBloodArenaFinish()   // 是否已经全部占领打败
    {
        int ret = 0;
        BLOOD_ARENA_CONFIG config = GetBloodArenaConfig();
        long pass_today = GetPassDataToday();
        if (config == null || pass_today == 0)
        {
            return false;
        }

        for (int i = 0; i < config.section_num; ++i)
        {
            long bit = 1 << i;
            if ((bit & pass_today) != 0)
            {
                ret++;
            }
        }

        if (ret == config.section_num)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Uses the same bit count as IsBloodArenaFinish, formatted as count/total: mask 0b101 with 8
    /// sections gives "2/8". A zero mask still yields "0/8"; only a missing config gives an empty
    /// string.
    /// </summary>
    public static string GetBloodArenaFinishState()
    {
        int ret = 0;
        BLOOD_ARENA_CONFIG config = GetBloodArenaConfig();
        long pass_today = GetPassDataToday();
        if (config == null)
        {
            return string.Empty;
        }

        for (int i = 0; i < config.section_num; ++i)
        {
            long bit = 1 << i;
            if ((bit & pass_today) != 0)
            {
                ret++;
            }
        }

        return ret.ToString() + "/" + config.section_num.ToString();
    }

    //判断血族活动开启时间
    public bool BloodArenaTimeOpen(bool showNotify = true)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig(BLOOD_INSTANCE_ID);
        if (null == config)
        {
            return false;
        }
        if (UEGlobal.GetGame() == null)
        {
            return false;
        }
        ARENA_CONFIG mArena = UEDataUtil.GetArenaConfig();
        if (null == mArena)
        {
            return false;
        }

        if (UEGlobal.GetGame() == null)
        {
            return false;
        }

        System.DateTime now = UEGlobal.GetGame().GetServLocalTime();
        for (int i = 0; i < mArena.openTimes.Length; i++)
        {
            WEEKDAY_TIME start = mArena.openTimes[i].start;
            WEEKDAY_TIME end = mArena.openTimes[i].end;
            if (start.TimeIsOver(now) && !end.TimeIsOver(now))
            {
                return true;
            }
        }

        if (showNotify)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_TIME_OUT"),  DlgTipMan.MessageType.ERROR);
        }
        return false;
    }

    /// <summary>
    /// Needs a current world, since GetCurWorld's result is used without a null check. It compares
    /// InstanceID with the map id, not the register id.
    /// </summary>
    public bool IsInBloodArenaInstance()
    {
        return UEGlobal.GetCurWorld().InstanceID == BLOOD_MAP_ID;
    }


}
