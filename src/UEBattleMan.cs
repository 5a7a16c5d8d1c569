/*
 * Client-side manager for registering to two battle instances, a regular battle and a festival
 * battle, on top of the team platform base class. Server replies arrive through RegisterRe,
 * ReceiveError, DungeonCancel and RegisterCancelRe. Each override first lets the base class update
 * the shared RegisterInfoList, then refreshes the registration dialog that matches the instance
 * id. CheckCanRegister is the client-side gate to run before registering, and GetBattleState reads
 * the state the base class recorded.
 */
using GNET;

public class UEBattleMan : UETeamPlatformBaseMan
{

    /// <summary>
    /// BATTLE_INSTANCEID and FESTIVAL_BATTLE_INSTANCEID are the register ids matched against reply
    /// tids to pick the dialog to refresh; only BATTLE_INSTANCEID is also gated by the function
    /// switch in CheckCanRegister.
    /// </summary>
    public const uint BATTLE_INSTANCEID = 6779;
    public const uint BATTLE_ID = 6899;

    public const uint FESTIVAL_BATTLE_INSTANCEID = 9103;
    public const uint FESTIVAL_BATTLE_ID = 9105;

    public enum BATTLE_FACTION
    {
        ATTACK,
        DEFENCE,
    }

    public int MyFaction = 0;
    public int Score = 0;
    public int Mine_num = 0;
    public int Kill_player_num = 0;
    public int Kill_npc_num = 0;
    public int Death_num = 0;
    public int selected_batch = -1;

    public int AttackerScore = 0;
    public int AttackerKillPlayerNum = 0;
    public int DefencerScore = 0;
    public int DefencerKillPlayerNum = 0;
    
    public UEBattleMan() : base(UETeamPlatformBaseMan.PlatformType.BATTLE_INSTANCE)
    {
    }

    /// <summary>
    /// The 'as' cast yields null when the entry under this id is not a DYNAMIC_INSTANCE_CONFIG, so
    /// callers have to null-check the result.
    /// </summary>
    public DYNAMIC_INSTANCE_CONFIG GetBattleInstanceConfig(uint instanceID)
    {
        DATA_TYPE datatype;
        return UEGlobal.GetDataMan().GetData(instanceID, ID_SPACE.ID_SPACE_CONFIG, out datatype) as DYNAMIC_INSTANCE_CONFIG;
    }

    /// <summary>
    /// Same lookup as GetBattleInstanceConfig in the same config id space; the result is null
    /// unless the entry is a BATTLE_FIELD_CONFIG.
    /// </summary>
    public BATTLE_FIELD_CONFIG GetBattleFieldConfig(uint configId)
    {
        DATA_TYPE datatype;
        return UEGlobal.GetDataMan().GetData(configId, ID_SPACE.ID_SPACE_CONFIG, out datatype) as BATTLE_FIELD_CONFIG;
    }

    /// <summary>
    /// Relies on base.RegisterRe having created the entry for p.tid, because the entry is used
    /// without a null check; it is then tagged as a battle entry. Tids other than the two battle
    /// ids update state but refresh no dialog.
    /// </summary>
    public override void RegisterRe(PlatformRegister_Re p)
    {
        base.RegisterRe(p);
        RegisterInfo info = GetRegisterInfo((uint)p.tid);
        info.type = ClientPlatformType.Battle_INSTANCE;

        if (p.tid == BATTLE_INSTANCEID)
        {
            DlgBattle battleDlg = UEGlobal.GetUIMan().GetDialog<DlgBattle>();
            if (battleDlg != null)
            {
                battleDlg.RefreshRegisterState();
            }
        }
        else if (p.tid == FESTIVAL_BATTLE_INSTANCEID)
        {
            DlgActivityFestivalBattle dlgfestivalActivify = UEGlobal.GetUIMan().GetDialog<DlgActivityFestivalBattle>();
            if (dlgfestivalActivify != null)
            {
                dlgfestivalActivify.RefreshRegisterState();
            }
        }
    }

    /// <summary>
    /// The base handler runs first. The two member errors name the offending role from p.err_role,
    /// while every other code, including ERR_ARENA_MIN_LEVEL, is shown through the generic net
    /// error text.
    /// </summary>
    public override void ReceiveError(PlatformRegister_Re p)
    {
        base.ReceiveError(p);
        switch (p.retcode)
        {
            case ET.ERR.ERR_ARENA_MEMBER_TOO_OLD_OF_ROLE:
                {
                    string name = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("ARENA_MEMBER_FAILED"), name), DlgTipMan.MessageType.ERROR);
                    break;
                }
            case ET.ERR.ERR_ARENA_MEMBER_OFFLINE:
                {
                    string name = UEGlobal.GetPlayerName(p.err_role);
                    UEGlobal.ShowNotify(name + UEGlobal.GetString("ROLE_NOT_IN_LINE"), DlgTipMan.MessageType.ERROR);
                    break;
                }

            case ET.ERR.ERR_ARENA_MIN_LEVEL:
                {
                    UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                    break;
                }

            default:
                UEGlobal.NotifyNetError((NET_ERROR)p.retcode);
                break;
        }
    }

    /// <summary>
    /// Linear scan that returns the state of the first non-null entry with this instance id; with
    /// no such entry the instance counts as UnRegister.
    /// </summary>
    public TeamPlatform_STATE GetBattleState(uint instanceId)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i] != null && RegisterInfoList[i].instanceId == instanceId)
            {
                return RegisterInfoList[i].state;
            }
        }
        return TeamPlatform_STATE.UnRegister;
    }

    /// <summary>
    /// Checks stop at the first failure: the function switch (regular battle id only), then a
    /// refusal for any host in a team, then the dungeon's own rules. A missing dungeon object also
    /// fails, and that last check shows no message here.
    /// </summary>
    public bool CheckCanRegister(uint instanceId)
    {
        if (instanceId == BATTLE_INSTANCEID)
        {
            bool bSwitch = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_BATTLE);
            if (!bSwitch)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_SWITCH_CLOSE"),  DlgTipMan.MessageType.ERROR);
                return false;
            }
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && hostPlayer.Team != null)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_TEAM_REGISTE_ERRO"),  DlgTipMan.MessageType.ERROR);
            return false;
        }
        UEDungeon dungeone = UEGlobal.GetDungeon();
        if (dungeone == null || dungeone.CheckRegister(instanceId, true, true) != (uint)ET.ERR.SUCCESS)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Message-box callback: only the OK button opens the strength point dialog, and any other
    /// button does nothing here.
    /// </summary>
    public void CallbackVital(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>();
        }
    }
    
    /// <summary>
    /// After the base cancel handling, refreshes the dialog for the cancelled instance and always
    /// updates the team waiting dialog, whatever the tid.
    /// </summary>
    protected override void DungeonCancel(uint tid, bool isRegist)
    {
        base.DungeonCancel(tid, isRegist);

        if (tid == BATTLE_INSTANCEID)
        {
            DlgBattle battleDlg = UEGlobal.GetUIMan().GetDialog<DlgBattle>();
            if (battleDlg != null)
            {
                battleDlg.RefreshRegisterState();
            }
        }
        else if (tid == FESTIVAL_BATTLE_INSTANCEID)
        {
            DlgActivityFestivalBattle dlgfestivalActivify = UEGlobal.GetUIMan().GetDialog<DlgActivityFestivalBattle>();
            if (dlgfestivalActivify != null)
            {
                dlgfestivalActivify.RefreshRegisterState();
            }
        }

        DlgTeamWaiting teamWaitDlg = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (teamWaitDlg != null)
        {
            teamWaitDlg.UpdateTeamInfo();
        }
    }

    /// <summary>
    /// A reply with tid 0 is filled with the first registered instance id so the base handler
    /// receives a concrete id; with an empty list the tid stays 0.
    /// </summary>
    public override void RegisterCancelRe(PlatformCancel_Re re)
    {
        if (re.tid == 0 && RegisterInfoList.Count > 0)
        {
            re.tid = (int)RegisterInfoList[0].instanceId;
        }
        base.RegisterCancelRe(re);
    }
}
