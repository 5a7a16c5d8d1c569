/*
 * Drives the locally controlled player character on the client: it turns joystick, tap, tab-select
 * and skill-button messages into movement, targeting and skill casts, and applies server commands
 * for damage, buffs, death, revival, teleports and QTE phases to its own state. The constructor
 * builds the helper objects (movement, state machine, skill handler, QTE and notice-arrow
 * managers) and the timers. Init must run before the host is used: a one-time InitFirst loads the
 * model and sends start-up queries, and InitReset runs on every Init to place the host on the
 * ground and choose its starting FSM state. Tick works in a fixed order and clears the per-frame
 * input at the end, so input written by ProcessMessage lasts for one Tick only. Several UECounter
 * timers started in the constructor expire short-lived state: the transport lock, hint throttles,
 * the pending invisible target and the latest attacker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;
using GNET;
using GNET.Rpcdata;

public class UEHostPlayer : UEPlayer
{
    /// <summary>
    /// Per-frame input snapshot. OnMsgHstPushMove writes JoystickDir, and Tick zeroes JoystickDir,
    /// VertSpeed and TrigJump after MoveCtrl and FSM have run, so a direction lasts only until the
    /// end of the next Tick.
    /// </summary>
    public class UEMoveInfo
    {
        public UEPlayerDef.MOVE_MODE MoveMode;
        public bool PosLock;
        public float VertSpeed;
        public Vector2 JoystickDir;

        public bool TrigJump;
        public int JumpCnt;

        public UEMoveInfo()
        {
        }
    };
    
    public UEMoveInfo MoveInfo { get; set; }
    public UEHostMove MoveCtrl { get; set; }
    public UEHostFSM FSM { get; set; }
    public UEHostDef.HostProp ExtProp { get; set; }
    public UEHostSkillHandler skillHandeler { get; set; }
    /// <summary>
    /// Bit set of camps the host treats as hostile, rebuilt by SetCampMask from the enemy-faction
    /// table. IsEnemyNPC, IsNpcCanAutoSelect and the arena branch of IsEnemyElsePlayer each AND it
    /// with the other side's CampMask.
    /// </summary>
    public uint EnemyCampMask { get; set; }

    /// <summary>
    /// Collision descriptor for the host's box. InitReset and OnResetHostPosDir read its StepHeight
    /// to choose where a downward ground trace starts.
    /// </summary>
    public HostMoveCD MoveCD { get; set; }

    /// <summary>
    /// Stays false until OnAllDataReady. While it is false, every InitReset asks the server for the
    /// full data set again.
    /// </summary>
    protected bool mAllDataReady;   

    /// <summary>
    /// Created asynchronously in OnTargetArrowLoaded after the host model loads, so it is null
    /// until then. UpdateTargetArrow and PlaySelectNoneAni check for null first.
    /// </summary>
    public UETargetArrow mTargetArrow { get; private set; }
    
    public UETargetSelectEffect mTargetSelectEffect { get; private set; }                     

    /// <summary>
    /// Assigned only by OnNavMarkLoaded. Until then SetNavMarkShow stores the wanted state in
    /// mIsShowNavMark and mPosNavMark, and the load callback applies it.
    /// </summary>
    public UnityEngine.GameObject mNavMark { get; private set; }

    /// <summary>
    /// Tab-cycle history of target ids, oldest first, capped at four by OnMsgHstAutoSelect.
    /// GetTabSelPlayer and GetTabSelLeagueWarPlayer skip players in it, and GetTabSelNPC receives
    /// it as its filter list.
    /// </summary>
    protected List<long> mLstTabSelTarget;

    public UEHostQTEMan QTEMan { get; private set; }
    public UEHostNoticeArrowMan noticeArrowMan { get; private set; }

    /// <summary>
    /// Index of the next path-move sample to report to the server. StartPathMove and
    /// CorrectPathMove set it, and CheckPathMove advances it.
    /// </summary>
    public int PathMoveSampleIndex { get; set; }

    /// <summary>
    /// True between the enter and leave QTE notifications. While it is true, push-move input is
    /// dropped and CheckCanCastSkill refuses casts.
    /// </summary>
    public bool InQTEState { get; set; }

    /// <summary>
    /// Guard timer with a 5000 ms period. SetTransporting restarts it, and Tick clears
    /// IsTransporting once IncCounter returns true, so a stuck transport flag cannot block movement
    /// for longer than one period.
    /// </summary>
    public UECounter transportingCnt { get; private set; }
    /// <summary>
    /// While true, OnMsgHstPushMove ignores joystick input. OnJumpToInst clears it on an instance
    /// change.
    /// </summary>
    private bool IsTransporting;

    /// <summary>
    /// Boss id copied from each QTE notification.
    /// </summary>
    public long BreakBossID { get; set; }

    // service
    private UEService mNpcService;

    /// <summary>
    /// Set by Killed. ShowRevive looks this id up as an NPC first and as a player name otherwise.
    /// </summary>
    public long IdKiller { get; set; }

    public int Fatigue { get; set; }
    public int FatigueClearTimes { get; set; }
    public UECounter FatigueCnt { get; private set; }

    /// <summary>
    /// Revive_Times and Revive_Delay start at -1. ShowRevive passes them to the revive dialog only
    /// when both are zero or more, so -1 means no count is shown.
    /// </summary>
    public int Revive_Times { get; set; }
    public int Revive_Delay { get; set; }

    public bool AutoMountTraceTask { get; set; }

    protected bool mPrepareFighting;
    public bool PrepareFighting { get; set; }
    /// <summary>
    /// 10-second prepare-fighting window. It stays paused until EnterPrepareFighting unpauses it.
    /// When it, or the base CntOutOfFighting, fills while the host is not Fighting,
    /// UpdateHostFighting ends the prepare state.
    /// </summary>
    public UECounter CntPrepareFighting { get; set; }

    public float ServerExpRatio { get; set; }
    public int ServerStage { get; set; }
    public long StoreExp { get; set; }

    /// <summary>
    /// Gates InitFirst so the model load and the one-off server queries run once per object. It is
    /// set only after every step of InitFirst succeeds, so a failed first init is retried on the
    /// next Init.
    /// </summary>
    public bool mFirstInited { get; private set; }

    /// <summary>
    /// Throttle for gather warnings. HintGatherCheckRet shows a warning if this 10-second counter
    /// is full or the result differs from mCurGatherHint. The same warning therefore repeats at
    /// most every 10 s, while a different one shows at once.
    /// </summary>
    UECounter mCntGatherHint;
    uint mCurGatherHint;
    /// <summary>
    /// Same throttle scheme for HandleTeamDungeonError, keyed on mCurNotifyError.
    /// </summary>
    UECounter mCntTeamDungeonNotify;
    GNET.NET_ERROR mCurNotifyError;

    public int skillToCast;

    /// <summary>
    /// Id of a player who could not be selected yet. Tick keeps retrying for 5 s
    /// (invisibleTargetRecordCnt). As soon as that player appears in the else-player table, it is
    /// selected and the record is cleared.
    /// </summary>
    public long invisibleTargetRecord;
    UECounter invisibleTargetRecordCnt;
    /// <summary>
    /// Last object that damaged the host, with the owner substituted for sub-objects. It expires
    /// after 5 s (latestAttackerCnt) and feeds the COUNTER_ATTACK auto-select strategy.
    /// </summary>
    long latestAttacker;
    UECounter latestAttackerCnt;

    /// <summary>
    /// Each helper built here keeps a back-reference to this host, so they must exist before Init.
    /// UECounter periods are in milliseconds, as the skill-move code shows by dividing a duration
    /// used as a period by 1000. Reset(false) starts each counter empty.
    /// </summary>
    public UEHostPlayer(UEPlayerMan manager)
        : base(manager)
    {
        mNpcService = new UEService();

        MoveInfo = new UEMoveInfo();
        MoveCtrl = new UEHostMove(this);
        FSM = new UEHostFSM(this);
        ExtProp = new UEHostDef.HostProp();
        skillHandeler = new UEHostSkillHandler(this);

        ClassID = UEObject.OBJECT_CLASS.OCID_HOSTPLAYER;

        MoveCD = new HostMoveCD();        

        mTargetArrow = null;

        mTargetSelectEffect = null;

        mNavMark = null;

        mIsShowNavMark = false;

        InQTEState = false;
        QTEMan = new UEHostQTEMan();
        mLstTabSelTarget = new List<long>();
        noticeArrowMan = new UEHostNoticeArrowMan();
        DistToHost = 0.0f;
        DistToHostH = 0.0f;
        isPlayedEnterWorldEffect = false;
        Revive_Times = -1;
        Revive_Delay = -1;
        IsTransporting = false;
        transportingCnt = new UECounter();
        transportingCnt.period = 5000;
        transportingCnt.Reset(false);
        FatigueCnt = new UECounter();
        FatigueCnt.period = 5000;
        FatigueCnt.Reset(false);
        // Clears InSanctuary so IsEnemyElsePlayer does not start out in the peaceful branch.
        ResetSanctuary();
        mFirstInited = false;
        CntPrepareFighting = new UECounter();
        CntPrepareFighting.period = 10000;
        CntPrepareFighting.Reset(false);
        // Paused so the window does not count until EnterPrepareFighting starts it.
        CntPrepareFighting.pause = true;
        // CntOutOfFighting belongs to the base class. Only its period and paused state are set
        // here.
        CntOutOfFighting.period = 10000;
        CntOutOfFighting.Reset(false);
        CntOutOfFighting.pause = true;

        mCntGatherHint = new UECounter();
        mCntGatherHint.period = 10000;
        mCntGatherHint.Reset(false);

        mCntTeamDungeonNotify = new UECounter();
        mCntTeamDungeonNotify.period = 10000;
        mCntTeamDungeonNotify.Reset(false);

        invisibleTargetRecordCnt = new UECounter();
        invisibleTargetRecordCnt.period = 5000;
        invisibleTargetRecordCnt.Reset(false);

        latestAttackerCnt = new UECounter();
        latestAttackerCnt.period = 5000;
        latestAttackerCnt.Reset(false);
    }

    /// <summary>
    /// Copies the self-info fields first, because InitFirst and InitReset read Profession, CID,
    /// States and the rest. Returns false as soon as either stage fails, and the later stages are
    /// then skipped.
    /// </summary>
    public bool Init(UEGSS2CSelfInfo info)
    {             
        CID = info.cid;
        Level = info.level;
        PKLevel = info.pkLevel;
        Profession = info.prof;
        Branch = info.branch;
        Flowers = info.flowers;
        HelpSacrificeTime = info.help_sacrifice_time;
        States = info.infoState.state;
        // Fixed touch radius for the host, set on every Init.
        TouchRadius = 0.3f;
        ExtProp.exp = info.exp;
        SpouseId = info.spouseId;
        MarriageState = (UEPlayerDef.MARRIAGE_STATE)info.marry_status;
        ServerExpRatio = info.exp_enhance_ratio;
        ServerStage = info.server_state;

        // mFirstInited becomes true only at the end of a successful InitFirst, so a failure here
        // is retried on the next Init.
        if (!mFirstInited)
        {
            if (!InitFirst(info))
            {
                BelraVex.UELogMan.LogError("host init first error!", BelraVex.LoggerFile.LF_DEFAULT);
                return false;
            }
        }

        if (!InitReset(info))
        {
            return false;
        }

        // Refreshes the fight-power cooldown after the host data is in place. A missing manager is
        // skipped without failing Init.
        UEFightPowerMan fightMan = UEGlobal.GetFightPowerMan();
        if (fightMan != null)
        {
            fightMan.SetCoolDownFightPower();
        }

        return true;
    }

    /// <summary>
    /// Runs once per host object. The order is: skin, shortcut table, class config (QTEMan.Init and
    /// the QTE enter skill need it), LoadResources (name and model), wall effect, then the start-up
    /// server queries. Returning false at either check leaves mFirstInited false.
    /// </summary>
    bool InitFirst(UEGSS2CSelfInfo info)
    {
        SetNewSkin(info.skinId);
        UEShortcutMan.Get().Init();
        // A profession with no class config aborts the whole Init, because QTEMan and
        // OnCmdQteNotify rely on this config.
        mCharacterClassConf = UEDataUtil.GetCharacterClassConfig(Profession);
        if (mCharacterClassConf == null)
            return false;

        QTEMan.Init(mCharacterClassConf);

        if (!LoadResources())
        {
            return false;
        }

        // The wall-hit effect is created hidden. PlayMeetWallEffect shows and places it, Tick
        // updates it once loaded, and Release destroys it.
        if (mMeetWallEffect == null)
        {
            mMeetWallEffect = new BelraVex.UEEffect();
            mMeetWallEffect.PathName = "Effect&Program&Prefabs&PengQiang";
            mMeetWallEffect.LoadType = BelraVex.UEENTITY_LOAD_TYPE.NO_WAITING;
            mMeetWallEffect.Visible = false;
            mMeetWallEffect.Load();
        }

        // send msg to server for querying new notify
        UEC2SDlv.QueryNewNotify();
        UEC2SDlv.GetMailAndFriendData();
        UEC2SDlv.LoadGameConfig();
        UEC2SDlv.GetBlackList();
        UEC2SDlv.GetTempFriends();
        UEC2SDlv.GetEnemyInfo(CID);
        UEC2SDlv.GetChargeAwardInfo();

        //新- 获取当前所有地图联盟拥有信息，由服务器异步推送
        UEC2SDlv.GetAllMapOwnerLeagueID();

        //获取当前排名花朵数
        UEChatMan.RequestRankFlowerTopData();

        UEC2SDlv.GetLeagueActivity(UELeagueActivityMan.LeagueActivityType.Boss);
        

        // The mail list is requested only when the client is not on the central server.
        if (null != UEGlobal.GetMailMan() && !UEGlobal.IsServerCentral())
            UEGlobal.GetMailMan().RequestMailList();

        // 请求联盟的配置
        UEC2SDlv.GetLeagueActivityConfig(1u);
        UEC2SDlv.GetLeagueActivityConfig(2u);

        UEC2SCmd.GetSacrificeData();
        UEC2SCmd.GetLeagueSkillItemInfo();
        
        // Set only here, after every step that can fail has passed.
        mFirstInited = true;

        // Any loading dialog still shown is closed after a 1-second delay rather than at once.
        DlgLoading dlgLoading = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
        if(null != dlgLoading && dlgLoading.IsShow())
        {
            dlgLoading.DelayClose(1.0f);
        }                        

        return true;
    }

    /// <summary>
    /// Runs on every Init, including re-inits after the first. It refreshes the team, camp and
    /// battle side, snaps the server position onto the ground, resets movement collision, chooses
    /// the dead or stand state, and restores shape, servant, following, wing, horcrux and league
    /// from the state bits.
    /// </summary>
    bool InitReset(UEGSS2CSelfInfo info)
    {
        if (!mAllDataReady)
        {
            // All data ready
            UEC2SCmd.CmdGetAllData(true, true, true);
        }

        if (null != UEGlobal.GetTeamMan())
        {
            // Looks up the host's team by CID. It is skipped if there is no team manager, which
            // leaves Team unchanged.
            Team = UEGlobal.GetTeamMan().GetTeamByPlayId(CID);
        }

        UpdateHeadTeamFlag();
    
        CampMask = info.faction;
        BattleCamp = UENetDef.BATTLE_CAMP.NONE;
        // INVADER is tested first, so if both the invader and defender bits are set, the host
        // counts as an invader.
        if(DoHaveState((ulong)ObjectState.STATE_INVADER))
        {
            BattleCamp = UENetDef.BATTLE_CAMP.INVADER;
        }
        else if(DoHaveState((ulong)ObjectState.STATE_DEFENDER))
        {
            BattleCamp = UENetDef.BATTLE_CAMP.DEFENDER;
        }

        Vector3 pos = info.pos;
        // The downward trace starts half a box height plus two step heights above the server
        // position. Example: server y 10, half height 0.9, step 0.5 gives a start at 11.9; a hit
        // height of 10.9 then gives pos.y 10.9 - 0.9 = 10.0.
        pos.y += PlayerAABB.Extents.y + MoveCD.StepHeight * 2;

        Vector3 hit = pos;
        Vector3 normal = Vector3.up;
        // On a miss, the host keeps the raised position and a flat ground normal.
        if (UECollision.VertAABBTrace(pos, PlayerAABB.Extents, ref hit, ref normal))
        {
            pos.y = hit.y - PlayerAABB.Extents.y;
            ResetGroundNormal(normal);
        }
        else
        {
            ResetGroundNormal(Vector3.up);            
        }

        Vector3 dir = BelraVex.UEMathUtil.DecompressDirH(info.dir);

        SetPos(pos);
        SetDir(dir);
        // MoveCtrl receives the raw server position info.pos, not the ground-snapped pos just set.
        MoveCtrl.OnHostTransport(info.pos, dir);

        // Resets the collision descriptor to the box with zero velocities. It then runs one ground
        // move at speed 0 over 0.2 s, which settles the host against the ground before the first
        // Tick.
        MoveCD.Center = PlayerAABB.Center;
        MoveCD.Extents = PlayerAABB.Extents;
        MoveCD.ClipVel = Vector3.zero;
        MoveCD.ActualVel = Vector3.zero;
        MoveCD.ResetCDInfo();
        MoveCD.Speed = 0;
        MoveCD.TimeSec = 0.2f;

        UECollision.HostGroundMove(MoveCD);
                    
        // A host that is already dead enters the dead state with corpse = true and an immediate
        // death screen effect. Killed instead uses corpse = false for a fresh death.
        if (IsDead())
        {
            FSM.GetEventParam().corpse = true;
            FSM.ChangeCurState(STATE_ID.STATE_DEAD, EVENT_ID.EVENT_DEAD);
            UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
            if (imageEffect != null)
            {
                imageEffect.SetDeadEffect(true, 0);
            }
        }
        else
        {
            // An FSM with no state yet starts in stand. If the host is already standing, the stand
            // action is replayed; any other current state is left alone.
            if (null == FSM.curState)
            {
                FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
            }
            else
            {
                UEHostStateStand stand = FSM.GetCurStateAs_Stand();
                if (stand != null)
                {
                    PlayStandAction(false, false);
                }
            }
        }

        UEGlobal.GetGameRun().PostMessage(302, 0, 1);

        DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
        if (dlg != null) dlg.InitResData(Profession, Branch);

        noticeArrowMan.Init(this);
        InQTEState = false;

        // Shape, servant, following and wing are each taken from info only when their state bit is
        // set; otherwise 0 is passed. This clears any attachment left over from an earlier Init.
        if (DoHaveState((ulong)ObjectState.STATE_TRANSFORM))
        {
            ChangeShape((uint)info.infoState.idChanged);
        }
        else
        {
            ChangeShape(0);
        }

        if (DoHaveState((ulong)ObjectState.STATE_GROOM))
        {
            SetServant(info.infoState.servantId);
        }
        else
        {
            SetServant(0);
        }

        if (DoHaveState((ulong)ObjectState.STATE_FOLLOW))
        {
            SetFollowing(info.infoState.followingId);
        }
        else
        {
            SetFollowing(0);
        }

        if (DoHaveState((ulong)ObjectState.STATE_CONSTWING))
        {
            // ChangeShape runs before SetWing because the wing call reads ChangedShapeConf, which
            // ChangeShape has just updated.
            SetWing((uint)info.infoState.wingId, ChangedShapeConf);
        }
        else
        {
            SetWing(0, ChangedShapeConf);
        }

        if (DoHaveState((ulong)ObjectState.STATE_BEING_VAMPIRE))
        {
            HorcruxId = info.infoState.horcruxId;
        }

        LeagueCaste = (LEAGUE_CASTES)(info.infoState.caste);
        // A nonzero league id is applied only if the host user's league manager already knows that
        // league. If the lookup fails, the league set earlier stays unchanged; it is cleared only
        // when the id is 0 or there is no host user.
        if (info.infoState.idLeague != 0 && UEGlobal.GetHostUser() != null)
        {
            UELeague league = UEGlobal.GetHostUser().LeagueMan.GetLeague(info.infoState.idLeague);
            if (league != null)
            {
                SetLeague(league);
                if (UEGlobal.GetLeagueMan() != null)
                    UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
            }
        }
        else
        {
            SetLeague(null);
        }

        return true;
    }

    public void ShowRevive()
    {
        //竞技场中不能点击复活
        if (UEPlayerUtil.IsHostInInstance() && null != UEGlobal.GetDungeon() && (UEDungeon.DUNGEON_TYPE.ARENA3V3 == UEGlobal.GetDungeon().GetDungeonType()
            || UEDungeon.DUNGEON_TYPE.PVP == UEGlobal.GetDungeon().GetDungeonType() || UEDungeon.DUNGEON_TYPE.CHAOS_WAR == UEGlobal.GetDungeon().GetDungeonType()
            || UEDungeon.DUNGEON_TYPE.BLOODARENA == UEGlobal.GetDungeon().GetDungeonType()) )
        {
            // No revive dialog opens inside the listed arena and battle dungeon types.
            return;
        }

        if (IsDead())
        {
            // The killer's name comes from the NPC table if the id is found there, otherwise from
            // the player-name lookup.
            string name = string.Empty;
            if (UEGlobal.GetNPCMan().GetNPC(IdKiller, 0, false) != null)
            {
                name = UEGlobal.GetNPCMan().GetNPC(IdKiller, 0, false).Name;
            }
            else
            {
                name = UEGlobal.GetPlayerName(IdKiller);
            }

            DlgRevive dlgRevive = UEGlobal.GetUIMan().OpenDialog<DlgRevive>();
            if (null != dlgRevive)
            {
                dlgRevive.SetName(name);

                if (Revive_Times >= 0 && Revive_Delay >= 0)
                {
                    dlgRevive.SetTimes(Revive_Times, Revive_Delay, 0);
                }
            }
        }
    }

    /// <summary>
    /// Tears down the objects this host created: the wall effect (only while a scene exists), the
    /// arrow and selection-effect GameObjects, and the two asset-load callbacks registered in
    /// OnPlayerModelLoaded. It also releases the notice arrows and screen effects, and calls
    /// base.Release last.
    /// </summary>
    public override void Release()
    {
        if (BelraVex.BelraVexRoot.Scene != null && mMeetWallEffect != null)
        {
            mMeetWallEffect.Destroy();
            mMeetWallEffect = null;
        }

        if (null != mTargetArrow)
        {
            UEMonoTools.Destroy(mTargetArrow.gameObject);
        }

        if (null != mTargetSelectEffect)
        {
            UEMonoTools.Destroy(mTargetSelectEffect.gameObject);
        }

        if (BelraVex.BelraVexRoot.ResMgr != null)
        {
            // Removes the load callbacks so OnTargetArrowLoaded and OnTargetSelectEffectLoaded are
            // no longer called for this host.
            BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&ZhiXiangBiao", OnTargetArrowLoaded);
            BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&ZhiXiangBiao_enter", OnTargetSelectEffectLoaded);            
            BelraVex.BelraVexRoot.ResMgr.ReleaseAsset("Effect&Program&Prefabs&ZhiXiangBiao");
        }

        if (noticeArrowMan != null)
        {
            noticeArrowMan.Release();
        }

        UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
        if (imageEffect != null)
        {
            imageEffect.ResetAllEffect();
        }

        base.Release();
    }

    /// <summary>
    /// Called once the server's full data has arrived. Setting the flag stops InitReset from
    /// requesting the data again.
    /// </summary>
    public void OnAllDataReady()
    {
        mAllDataReady = true;

        if (null != UEGlobal.GetChatMan())
        {
            UEGlobal.GetChatMan().BeginChatCD(true);
        }

        UESkillRuneMan skillRuneMan = UEGlobal.GetSkillRuneMan();
        if (skillRuneMan != null)
        {
            // If rune skills were unlocked, the skill guide hint is turned off.
            if (skillRuneMan.UnlockSkills())
            {
                //解锁符文后续没有教导提示 所以这边要把相关的 引导提示关闭
                UEGlobal.GetHelpHintMan().CanGuideSkill = false;
            }
        }
    }

    /// <summary>
    /// Takes gender, rename time and name from the selected role. A RenameTime of 0 leaves Name
    /// empty; otherwise the name bytes are decoded as UNICODE. Returns false only if the model load
    /// fails.
    /// </summary>
    bool LoadResources()
    {
        NetRoleInfo InfoRole = UEGlobal.GetGameRun().SelRoleInfo;
        Gender = InfoRole.gender;
        RenameTime = InfoRole.rename_time;
        if (RenameTime == 0)
        {
            Name = string.Empty;
        }
        else
        {
            Name = InfoRole.name.getString("UNICODE");
        }

        if (!LoadPlayerModel())
        {
            return false;
        }

        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (null != dlgMain)
        {
            dlgMain.OnShow();
        }

        return true;
    }

    /// <summary>
    /// Only the main entity model with a live GameObject goes past the first check. The two async
    /// GetAsset calls create mTargetArrow and mTargetSelectEffect later in their callbacks, so both
    /// can still be null for some ticks after this returns.
    /// </summary>
    protected override void OnPlayerModelLoaded(BelraVex.UEEntityMessageParam param)
    {
        base.OnPlayerModelLoaded(param);

        if (param.LoadType != BelraVex.UEMODEL_TYPE.ENTITY || PlayerEntity == null || PlayerEntity.GameObject == null)
        {
            return;
        }

        UEPreCacheMan.PreLoadHostPlayerEffect();

        // load target arrow
        BelraVex.BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&ZhiXiangBiao", OnTargetArrowLoaded, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
        BelraVex.BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&ZhiXiangBiao_enter", OnTargetSelectEffectLoaded, BelraVex.LOADPRIORITY.NORMAL, BelraVex.ASSET_STAY_TYPE.USE_LIFE, BelraVex.LOAD_ASYNC.ASYNC);
        //load get item effect
        DlgHintCover.ResLoading();
        //load qte effect
        QTEMan.InitQTEEffectRes();

        BelraVex.UELogMan.LogMsg("On Host Player Model Loaded!", BelraVex.LoggerFile.LF_DEFAULT);

        // Re-applies equipment skins at the current server effect level, then tells the FSM the
        // model exists.
        UpdateEquipSkins(ServerEffectLvl);        
        FSM.OnModelLoaded();

        // Names the scene object from CID and Name, so it reads "HostPlayer_<cid>_<name>".
        ObjTransform.gameObject.name = "HostPlayer_" + CID + "_" + Name;

        // The entry effect plays here if OnEnterWorld could not play it because the model was not
        // loaded yet.
        if (!isPlayedEnterWorldEffect)
        {
            PlayEnterWorldEffect();
        }
    }

    protected override void OnMountModelLoaded(BelraVex.UEEntityMessageParam param)
    {
        base.OnMountModelLoaded(param);        
        // Loading a mount model clears the auto-mount flag for task tracing.
        AutoMountTraceTask = false;
    }

    ///////////////////////////////////////////////////////	
    // selecte target
    ///////////////////////////////////////////////////////	
    public void SetUCSelTarget(long id)
    {
        // Holds the id chosen by the user through UCSelectTarget. SetSelTarget and UNSelectTarget
        // both set it back to 0.
        mUCSelTargetID = id;
    }

    public long GetUCSelTarget()
    {
        return mUCSelTargetID;
    }    

    /// <summary>
    /// Backing field for SetUCSelTarget and GetUCSelTarget.
    /// </summary>
    long mUCSelTargetID;
    /// <summary>
    /// mIsShowNavMark and mPosNavMark keep the nav mark's wanted state, even while the mark's
    /// GameObject has not loaded.
    /// </summary>
    bool mIsShowNavMark;
    Vector3 mPosNavMark;
    /// <summary>
    /// Class config loaded in InitFirst. It supplies the QTE setup and the QTE enter skill id.
    /// </summary>
    CHARACTER_CLASS_CONFIG mCharacterClassConf;

    public UECampBattleMan.CAMP_ENUM CampFaction { get; set; }

    // status
    public bool IsIdle()
    {
        // True while the server state bit for idle reset is set. CanDo blocks movement, auto-move,
        // mounting, gathering and hugging in that state.
        return DoHaveState((ulong)ObjectState.STATE_IDLERESET);
    }

    public bool IsSilent()
    {
        return DoHaveState((ulong)ObjectState.STATE_SILENCE);
    }

    public bool IsRoot()
    {
        return DoHaveState((ulong)ObjectState.STATE_ROOT);
    }

    public bool IsMeleeDisabled()
    {
        return DoHaveState((ulong)ObjectState.STATE_MELEE_DISABLE);
    }

    /// <summary>
    /// Wall-hit effect created in InitFirst. It stays null until then, and every user checks for
    /// null.
    /// </summary>
    BelraVex.UEEffect mMeetWallEffect;

    /// <summary>
    /// Set by PlayEnterWorldEffect once the effect has actually played. OnJumpToInst clears it on
    /// an instance change so the effect plays again.
    /// </summary>
    bool isPlayedEnterWorldEffect;
    /// <summary>
    /// Head icon shown while the robot runs. TickPateText adds it once and deletes it when the
    /// robot stops.
    /// </summary>
    private UISprite mRobotSp;

    /// <summary>
    /// Rebuilds EnemyCampMask from the camp mask. For each bit i set in CampMask, it ORs in
    /// enemy_factions[i]. Example: CampMask 0b101 gives enemy_factions[0] | enemy_factions[2].
    /// Without the enemy-faction config, the mask stays 0, so no NPC or arena player counts as an
    /// enemy through camps.
    /// </summary>
    protected override void SetCampMask(uint mask)
    {
        mCampMask = mask;

        EnemyCampMask = 0;

        ENEMY_FACTION_CONFIG enemyFactionConf = UEDataUtil.GetEnemyFactionConfig();
        if (enemyFactionConf == null)
        {
            return;
        }

        for (int i = 0; i < 32; ++i)
        {
            if (((int)CampMask & (1 << i)) != 0)
            {
                EnemyCampMask |= enemyFactionConf.enemy_factions[i];
            }
        }
    }

    /// <summary>
    /// Fires the old target's OnUnSelected, clears the selection and the user-chosen id, then
    /// records the new id. If the new target is a dead NPC, UNSelectTarget runs and the method
    /// returns without OnSelected. A boss monster switches the game camera to fight framing. Any
    /// other object found gets OnSelected and the target buff panel.
    /// </summary>
    public override void SetSelTarget(long id)
    {
        UEObject oldTargetObj = UEGlobal.GetObject(GetSelTarget(), 0, false);
        if (null != oldTargetObj)
        {
            oldTargetObj.OnUnSelected();
        }

        base.SetSelTarget(0);

        SetUCSelTarget(0);

        base.SetSelTarget(id);

        UEObject targetObj = UEGlobal.GetObject(id, 0, false);
        if (null != targetObj)
        {
            if (UENetDef.IsNPCID(id))
            {
                if (targetObj.IsDead())
                {
                    UNSelectTarget();
                    return;
                }

                UENPC targetNpc = UEGlobal.GetNPC(id, 0, false);
                if (null != targetNpc && targetNpc.IsMonster() && targetNpc.IsBoss())
                {
                    UEGameCamCtrl camCtrl = UEGlobal.GetGameRun().CamCtrlMan.GetCurCtrlAsGame();
                    if (null != camCtrl)
                    {
                        camCtrl.AutoSetGameCamForFight();
                    }
                }                
            }

            targetObj.OnSelected();
            SetTargetBuffShow(true);            
        }
    }

    /// <summary>
    /// Both branches clear the panel's buff info with null; only show = true also calls
    /// SetShow(true). Hiding therefore leaves the panel's visibility as it was.
    /// </summary>
    protected void SetTargetBuffShow(bool show)
    {
        DlgElsePlayerBuff targetBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
        if (targetBuff != null)
        {
            if (show)
            {
                targetBuff.SetShow(show);
                targetBuff.SetBuffInfo(null);
            }
            else
            {
                targetBuff.SetBuffInfo(null);
            }
        }
    }

    /// <summary>
    /// Nothing runs until the entity model is loaded. The order matters: movement and FSM read
    /// MoveInfo before it is cleared further down, the target arrow follows the selection checked
    /// just before, and the base Tick runs in the middle.
    /// </summary>
    public override void Tick(uint deltime)
    {   
        if (!IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
        {
            return;
        }

        if (null != MoveCtrl)
        {
            MoveCtrl.Tick(deltime);
        }

        CheckSelectedTarget();
        
        if (null != FSM)
        {
            FSM.Tick(deltime);
        }

        if (null != mNpcService)
        {
            mNpcService.Tick(deltime);
        }

        CheckCureFriendPlayer();
        UpdateCureCounter(deltime);
        CheckGatherMine(deltime);
        UpdateTargetArrow(GetSelTarget());
        UEShortcutMan.Get().Tick();

        base.Tick(deltime);

        if (mMeetWallEffect != null && mMeetWallEffect.IsLoaded())
        {
            mMeetWallEffect.Update();
        }

        UpdateHostFighting(deltime);

        // isHostInputing is set by OnMsgHstPushMove. While it is set, a running robot's counter is
        // reset. A tick that finds JoystickDir zero (no push message since the last clear) hands
        // control back to the robot as manual and ends the input phase.
        if (null != MoveInfo)
        {
            if (isHostInputing)
            {
                UERobot robot = UEGlobal.GetRobot();
                if (robot != null)
                {
                    if (robot.IsRunning())
                    {
                        robot.ResetCnt();
                    }
                }

                if (Vector2.zero == this.MoveInfo.JoystickDir)
                {
                    if (robot != null)
                    {
                        if (robot.IsRunning())
                        {
                            robot.SetRun(true, UERobot.RobotSourceType.SOURCE_MANNUAL);
                        }
                    }

                    isHostInputing = false;
                }
            }


            // Input is cleared every tick, so continuous movement needs a push-move message before
            // each Tick.
            this.MoveInfo.JoystickDir = Vector2.zero;
            this.MoveInfo.VertSpeed = 0.0f;
            this.MoveInfo.TrigJump = false;
        }
        
        if (null != QTEMan)
        {
            QTEMan.Tick(deltime);
        }

        if (noticeArrowMan != null)
        {
            noticeArrowMan.Tick();
        }

        // The badly-hurt screen effect follows IsDying and is set on or off every tick.
        if (IsDying())
        {
            UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
            if (imageEffect != null)
            {
                imageEffect.SetBadHurt(true);
            }
        }
        else
        {
            UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
            if (imageEffect != null)
            {
                imageEffect.SetBadHurt(false);
            }
        }

        UpdateNavMark();
        UpdateHostHideByCam();

        // Clears the transport lock when its counter fills.
        if (IsTransporting && transportingCnt != null)
        {
            if (transportingCnt.IncCounter(deltime))
            {
                SetTransporting(false);
            }
        }

        // These counters only need to advance; HintGatherCheckRet and HandleTeamDungeonError check
        // IsFull.
        if (mCntGatherHint != null)
        {
            mCntGatherHint.IncCounter(deltime);
        }

        if (mCntTeamDungeonNotify != null)
        {
            mCntTeamDungeonNotify.IncCounter(deltime);
        }

        // The pending invisible target is dropped after its window ends.
        if (invisibleTargetRecord > 0 && invisibleTargetRecordCnt != null)
        {
            if (invisibleTargetRecordCnt.IncCounter(deltime))
            {
                SetInvisibleTarget(0);
            }
        }

        // Checked every tick: as soon as the recorded player shows up, it is selected and the
        // record is cleared.
        if (invisibleTargetRecord > 0)
        {
            UEElsePlayer invisiblePlayer = UEGlobal.GetElsePlayer(invisibleTargetRecord, 0, false);
            if (invisiblePlayer != null)
            {
                UCSelectTarget(invisibleTargetRecord);
                SetInvisibleTarget(0);
            }
        }

        if (latestAttackerCnt != null && latestAttacker > 0)
        {
            if (latestAttackerCnt.IncCounter(deltime))
            {
                SetLatestAttacker(0);
            }
        }

        if (DuelInfo.DuelState == DUEL_INFO.DUEL_STATE.STATE_PREPARE || DuelInfo.DuelState == DUEL_INFO.DUEL_STATE.STATE_IN_DUEL)
        {
            // The duel countdown uses the game's real tick time rather than deltime, and is
            // clamped at 0.
            DuelInfo.DuelTimeCnt -= (int)UEGlobal.GetGame().RealTickTime;

            if (DuelInfo.DuelTimeCnt < 0)
            {
                DuelInfo.DuelTimeCnt = 0;
            }
        }

        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null)
        {
            if (DuelInfo.DuelState == DUEL_INFO.DUEL_STATE.STATE_IN_DUEL)
            {
                // Shown in whole seconds while in a duel, for example 12 345 ms becomes 12; -1 is
                // passed otherwise.
                dlgMain.SetDuelLeftSec((int)(DuelInfo.DuelTimeCnt * 0.001f));
            }
            else
            {
                dlgMain.SetDuelLeftSec(-1);
            }            
        }
    }

    /// <summary>
    /// Runs each tick. While the host locks its facing, the camera is set to fight framing. A
    /// non-boss NPC target is dropped when it is outside the view frustum, the host is not
    /// Fighting, the robot is not running, and its horizontal distance exceeds the profession's
    /// unselect distance. The target dialog is refreshed on every call.
    /// </summary>
    void CheckSelectedTarget()
    {
        long selTargetId = GetSelTarget();
        UEObject selTarget = UEGlobal.GetObject(selTargetId, 0, false);
        if (null != selTarget)
        {
            if(false != this.LockingFace)
            {
                UEGameCamCtrl camCtrl = UEGlobal.GetGameRun().CamCtrlMan.GetCurCtrlAsGame();
                if (null != camCtrl)
                {
                    camCtrl.AutoSetGameCamForFight();
                }
            }

            if(false == selTarget.IsInViewFrustum() && false == Fighting && false == UEGlobal.IsRobotRunning() && selTarget.IsNPC())
            {
                UENPC selNpc = selTarget as UENPC;
                if(null != selNpc && false == selNpc.IsBoss() && selTarget.DistToHostH > UEUtility.GetProfUnSelectDist(this.Profession))
                {
                    this.UNSelectTarget();
                }
            }
        }

        DlgTargetMain targetDlg = UEGlobal.GetUIMan().GetDialog<DlgTargetMain>();
        if (targetDlg)
        {
            targetDlg.TargetUpdate();
        }
    }

    /// <summary>
    /// Returns the NPC the tab key should pick, or 0. Candidates must pass the filter list,
    /// IsNpcCanAutoSelect (which caps horizontal distance at fMinDist), a 50-unit horizontal limit
    /// and, when a running robot fixes its fight position, the robot's fight range. They are then
    /// put into four priority buckets. The first bucket with an on-screen NPC wins; off-screen NPCs
    /// count only while the robot runs. A bucket that yields nothing falls through to the next one.
    /// </summary>
    public long GetTabSelNPC(float fMinDist, List<long> filterList)
    {
        UENPCMan npcman = UEGlobal.GetNPCMan();
        if(null == npcman)
        {
            return 0;
        }

        // Four buckets, matching priorities 0 to 3 from GetNpcSelPriority. A result of -1 puts the
        // NPC in no bucket.
        List<UENPC>[] npcListPriorityAry = new List<UENPC>[4];
        for (int i = 0; i < npcListPriorityAry.Length; ++i)
        {
            npcListPriorityAry[i] = new List<UENPC>();
        }

        Dictionary<long, UENPC> npcList = npcman.GetNpcDict();
        if (null == npcList)
        {
            return 0;
        }

        // Iterates over a copy of the keys.
        List<long> keyList = new List<long>(npcList.Keys);
        for (int i = 0; i < keyList.Count; ++i)
        {
            UENPC currNpc = npcList[keyList[i]];
            if (null == currNpc)
            {
                continue;
            }

            if (filterList.Contains(currNpc.NID))
            {
                continue;
            }

            if (!IsNpcCanAutoSelect(currNpc, fMinDist))
            {
                continue;
            }

            if (currNpc.DistToHostH > 50.0f)
            {
                continue;
            }

            UERobot robot = UEGlobal.GetRobot();
            if (null != robot)
            {
                if (robot.IsRunning())
                {
                    if (robot.GetConfig().bFixFightPos)
                    {
                        // Measured horizontally between the NPC's server position and the robot's
                        // work position.
                        if (BelraVex.UEMathUtil.MagnitudeH(currNpc.GetServerPos() - robot.GetWorkPos()) >
                            robot.GetCurFightRange())
                        {
                            continue;
                        }
                    }
                }
            }

            int prioIndex = GetNpcSelPriority(currNpc);
            if (prioIndex > -1)
            {
                npcListPriorityAry[prioIndex].Add(currNpc);
            }
        }

        for (int i = 0; i < npcListPriorityAry.Length; ++i)
        {
            if (npcListPriorityAry[i].Count == 0)
            {
                continue;
            }

            List<UENPC> npcListCanBeSeenByCam = new List<UENPC>();
            List<UENPC> npcListCanNotBeSeenByCam = new List<UENPC>();
            for (int j = 0; j < npcListPriorityAry[i].Count; ++j)
            {
                UENPC npc = npcListPriorityAry[i][j];
                if (null == npc)
                {
                    continue;
                }

                // Passes 10% of the screen width and height to the visibility test, for example
                // 192 and 108 on a 1920×1080 screen.
                if (npc.IsCanBeSeenByTheMainCam((UnityEngine.Screen.width) * 0.1f, (UnityEngine.Screen.height) * 0.1f))
                {
                    npcListCanBeSeenByCam.Add(npc);
                }
                else
                {
                    npcListCanNotBeSeenByCam.Add(npc);
                }
            }

            if (npcListCanBeSeenByCam.Count > 0)
            {
                // Sorted nearest first by horizontal distance, so the first task NPC found is the
                // nearest one, and index 0 is the fallback.
                BubbleSortByHostDist(ref npcListCanBeSeenByCam);

                UENPC firstTaskNpc = FindOutFirstTaskNpc(npcListCanBeSeenByCam);
                if (null != firstTaskNpc)
                {
                    return firstTaskNpc.NID;
                }
                else
                {
                    return npcListCanBeSeenByCam[0].NID;
                }
            }
            else if (npcListCanNotBeSeenByCam.Count > 0 && UEGlobal.IsRobotRunning())
            {
                BubbleSortByHostDist(ref npcListCanNotBeSeenByCam);

                UENPC firstTaskNpc = FindOutFirstTaskNpc(npcListCanNotBeSeenByCam);
                if (null != firstTaskNpc)
                {
                    return firstTaskNpc.NID;
                }
                else
                {
                    return npcListCanNotBeSeenByCam[0].NID;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the nearest attackable player within 50 units (DistToHost), inside the view frustum
    /// and not in the tab history. fMinDist is the starting cap and only a strictly smaller
    /// distance replaces it. Example: cap 10000 with players at 35 and 20 returns the one at 20.
    /// Returns 0 when none qualifies.
    /// </summary>
    public long GetTabSelPlayer(float fMinDist)
    {
        long selTarget = 0;
        UEPlayerMan playerman = UEGlobal.GetPlayerMan();
        if (null == playerman)
        {
            return 0;
        }

        Dictionary<long, UEElsePlayer> playerList = playerman.GetPlayerDict();
        if (null == playerList)
        {
            return 0;
        }

        List<long> keyList = new List<long>(playerList.Keys);
        for (int i = 0; i < keyList.Count; ++i)
        {
            UEElsePlayer elsePlayer = playerList[keyList[i]];
            long currPlayerId = elsePlayer.CID;            
            // 判定是否为敌人
            if (AttackableJudgeByID(currPlayerId) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
            {
                continue;
            }
            // 判定距离
            float dist = elsePlayer.DistToHost;
            if (dist > 50.0f)
            {
                continue;
            }
            // 判定视野
            if (!elsePlayer.IsInViewFrustum())
            {
                continue;
            }
            // 过滤已选择过的目标
            int idx = 0;
            // Linear search of the history. Stopping early leaves idx below Count, which marks the
            // player as already picked.
            for (; idx < mLstTabSelTarget.Count; idx++)
            {
                if (currPlayerId == mLstTabSelTarget[idx])
                {
                    break;
                }
            }

            if (idx < mLstTabSelTarget.Count)
            {
                continue;
            }

            if (dist < fMinDist)
            {
                fMinDist = dist;
                selTarget = currPlayerId;
            }
        }

        return selTarget;
    }

    // 联盟战玩家
    public long GetTabSelLeagueWarPlayer(float fMinDist, bool checkLast = true)
    {
        // Same filters as GetTabSelPlayer, with the history check only when checkLast is true.
        // Players are split into those in league-war state and the rest. The nearest league-war
        // player under fMinDist wins. Only if there is none is the nearest other player taken,
        // with a fresh cap of 999 in place of the caller's fMinDist.
        long selTarget = 0;
        UEPlayerMan playerman = UEGlobal.GetPlayerMan();
        if (null == playerman)
        {
            return 0;
        }

        Dictionary<long, UEElsePlayer> playerList = playerman.GetPlayerDict();
        if (null == playerList)
        {
            return 0;
        }

        List<long> keyList = new List<long>(playerList.Keys);
        // The member lists are reused and emptied here at the start of each call.
        leagueWarPlayers.Clear();
        otherPlayers.Clear();
        
        for (int i = 0; i < keyList.Count; ++i)
        {
            UEElsePlayer elsePlayer = playerList[keyList[i]];

            if (elsePlayer == null)
                continue;

            long currPlayerId = elsePlayer.CID;
            
            // 判定是否为敌人
            if (AttackableJudgeByID(currPlayerId) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
            {
                continue;
            }
            // 判定距离
            float dist = elsePlayer.DistToHost;
            if (dist > 50.0f)
            {
                continue;
            }
            // 判定视野
            if (!elsePlayer.IsInViewFrustum())
            {
                continue;
            }
            // 过滤已选择过的目标
            if (checkLast)
            {
                int idx = 0;
                for (; idx < mLstTabSelTarget.Count; idx++)
                {
                    if (currPlayerId == mLstTabSelTarget[idx])
                    {
                        break;
                    }
                }

                if (idx < mLstTabSelTarget.Count)
                {
                    continue;
                }
            }

            if (elsePlayer.DoHaveState((ulong)ObjectState.STATE_LEAUGE_WAR))
            {
                leagueWarPlayers.Add(elsePlayer);
            }
            else
            {
                otherPlayers.Add(elsePlayer);
            }
        }
        
        for (int i = 0; i < leagueWarPlayers.Count; ++i)
        {
            var elsePlayer = leagueWarPlayers[i];

            if (elsePlayer == null)
                continue;

            long currPlayerId = elsePlayer.CID;
            float dist = elsePlayer.DistToHost;
            if (dist < fMinDist)
            {
                fMinDist = dist;
                selTarget = currPlayerId;
            }
        }

        if (selTarget > 0)
            return selTarget;

        // The cap is reset, so the fallback ignores the caller's limit.
        fMinDist = 999;
        for (int i = 0; i < otherPlayers.Count; ++i)
        {
            var elsePlayer = otherPlayers[i];

            if (elsePlayer == null)
                continue;

            long currPlayerId = elsePlayer.CID;
            float dist = elsePlayer.DistToHost;
            if (dist < fMinDist)
            {
                fMinDist = dist;
                selTarget = currPlayerId;
            }
        }

        return selTarget;
    }

    /// <summary>
    /// Returns the first task NPC in list order, or null for a null list or when no entry
    /// qualifies. Callers sort by distance first, so the result is the nearest task NPC.
    /// </summary>
    static UENPC FindOutFirstTaskNpc(List<UENPC> npcList)
    {
        if (null == npcList)
        {
            return null;
        }

        for (int i = 0; i < npcList.Count; ++i)
        {
            if (npcList[i].IsTaskNpc())
            {
                return npcList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Scratch lists filled and read within one GetTabSelLeagueWarPlayer call.
    /// </summary>
    private List<UEElsePlayer> leagueWarPlayers = new List<UEElsePlayer>();
    private List<UEElsePlayer> otherPlayers = new List<UEElsePlayer>();

    //NPC按照距离排序  简单的冒泡排序
    static void BubbleSortByHostDist(ref List<UENPC> list)
    {
        // Ascending bubble sort by horizontal distance to the host. It swaps only on strictly
        // greater, so NPCs at equal distance keep their order. Example: [5, 2, 9] becomes [2, 5,
        // 9] after the first pass.
        UENPC temp = null;
        for (int i = 0; i < list.Count - 1; ++i)
        {
            for (int k = 0; k < list.Count - 1 - i; ++k)
            {
                if (list[k].DistToHostH > list[k + 1].DistToHostH)
                {
                    temp = list[k];
                    list[k] = list[k + 1];
                    list[k + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// An NPC passes only if it is alive, not hidden, tab-selectable, selectable, a monster NPC
    /// whose camp overlaps the host's EnemyCampMask, and at horizontal distance ≤ fMinDist
    /// (inclusive). The camp test uses UEGlobal.GetHostPlayer() rather than this.
    /// </summary>
    bool IsNpcCanAutoSelect(UENPC npc, float fMinDist)
    {
        if (npc.IsDead())
        {
            return false;
        }

        if (npc.IsHide())
        {
            return false;
        }

        if (!npc.CanSelectByTab())
        {
            return false;
        }

        if (!npc.CanSelect())
        {
            return false;
        }

        if (npc.IsMonsterNPC() && ((npc.CampMask & UEGlobal.GetHostPlayer().EnemyCampMask) > 0))
        {
            //怪或者阵营内
        }
        else
        {
            return false;
        }
        
        return npc.DistToHostH <= fMinDist;
    }

    /// <summary>
    /// Smaller is picked first. 0: the NPC is in a host attack interaction and is a task monster.
    /// 1: attack interaction while the host is Fighting. 2: task monster. 3: enemy NPC by
    /// IsEnemyNPC. -1: none of these. An NPC in an attack interaction while the host is not
    /// fighting can still reach 2 or 3.
    /// </summary>
    int GetNpcSelPriority(UENPC npc)
    {
        if(null == npc)
        {
            return -1;
        }
        
        bool bAttHost = false;
        UEHostInteratorMan interatorMan = UEGlobal.GetHostInteratorMan();
        if(null != interatorMan)
        {
            UEHostInterator currInterator = interatorMan.GetInterator(npc.NID);
            if (null != currInterator)
            {
                // Both directions count: the NPC attacked the host, or the host attacked it.
                if (INTERACT_TYPE.ATTACK_HOST == currInterator.InteractType
                    || INTERACT_TYPE.HOST_ATTACK == currInterator.InteractType)
                {
                    bAttHost = true;
                }
            }
        }

        var taskman = UEGlobal.GetHostTaskMan();
        bool bTaskNpc = (taskman == null) ? false : taskman.IsTaskMonster(npc.TID);

        bool bEnemyNpc = UEGlobal.GetHostPlayer().IsEnemyNPC(npc);
        if(bAttHost && bTaskNpc)
        {
            return 0;
        }
        else if(bAttHost && UEGlobal.GetHostPlayer().Fighting)
        {
            return 1;
        }
        else if(bTaskNpc)
        {
            return 2;
        }
        else if(bEnemyNpc)
        {
            return 3;
        }

        return -1;
    }

    /// <summary>
    /// Does nothing and returns false for 0 or for the current target. The local selection changes
    /// only after CmdSelectTarget reports success. With dirFocus, the camera turns to the target
    /// and the camera manager is ticked with 0 so the turn takes effect in the same frame.
    /// </summary>
    public bool UCSelectTarget(long target, bool dirFocus = false)
    {
        if (target != 0 && GetSelTarget() != target)
        {
            if (UEC2SCmd.CmdSelectTarget(target))
            {
                SetUCSelTarget(target);
                SetSelTarget(target);

                if (dirFocus)
                {
                    UEGameCamCtrl camCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null;
                    if (null != camCtrl)
                    {
                        camCtrl.DirectLookAtTarget();

                        UEGlobal.GetCamCtrlMan().Tick(0);
                    }
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The unselect command is sent only when something is selected. The target buff panel is
    /// hidden in either case.
    /// </summary>
    public void UNSelectTarget()
    {
        if (GetSelTarget() > 0)
        {
            SetUCSelTarget(0);
            UEC2SCmd.CmdUnselect();
        }

        SetTargetBuffShow(false);
    }

    /// <summary>
    /// Set by push-move input and cleared by Tick on the first tick without joystick input.
    /// </summary>
    bool isHostInputing = false;

    /// <summary>
    /// Dispatches host input messages by id. Unknown ids are ignored, and every call returns true.
    /// </summary>
    public bool ProcessMessage(UEMsg msg)
    {
        switch (msg.id)
        {
            case (uint)MSG_ID.MSG_HP_PUSHMOVE:
                OnMsgHstPushMove(msg);
                break;
            case (uint)MSG_ID.MSG_HP_JUMP:
                OnMsgHstJump(msg);
                break;
            case (uint)MSG_ID.MSG_HP_TAP:
                OnMsgHstTap(msg);
                break;
            case (uint)MSG_ID.MSG_HP_AUTOSELECT:
                OnMsgHstAutoSelect(msg);
                break;
            case (uint)MSG_ID.MSG_CASTSKILL:
                OnMsgCastSkill(msg);
                break;
            default:
                break;
        }
        
        return true;
    }

    /// <summary>
    /// Order of precedence: a positive debug speed, then a fixed 2.8 inside a homeland instance,
    /// then the mount speed while MountID &gt; 0, else the run speed from ExtProp.
    /// </summary>
    public float GetMoveSpeed()
    {
        if (UEGlobal.GetConfig().DebugSet.hostSpeed > 0)
        {
            return UEGlobal.GetConfig().DebugSet.hostSpeed;
        }

        if (null != UEGlobal.GetHomelandMan() &&
            UEGlobal.GetHomelandMan().IsInHomeInstance())
        {
            return 2.8f;
        }

        if (MountID > 0U)
        {
            return ExtProp.mountSpeed;
        }
        else
        {
            return ExtProp.runSpeed;
        }
    }

    /// <summary>
    /// Ignored until the world is loaded and the model ready, and while in QTE or transporting. An
    /// all-zero message is also ignored, so it never sets a direction. The two parameters are
    /// converted with Fix16ToFloat and normalized, so only direction matters; for example (3, 4)
    /// becomes (0.6, 0.8).
    /// </summary>
    void OnMsgHstPushMove(UEMsg msg)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (world == null || !world.WorldLoaded)
        {
            return;
        }
        if (!IsResReady(BelraVex.UEMODEL_TYPE.ENTITY) || InQTEState || IsTransporting)
        {
            return;
        }
        if (msg.param1 == 0 && msg.param2 == 0)
        {
            return;
        }
        MoveInfo.JoystickDir.x = BelraVex.UEMathUtil.Fix16ToFloat(msg.param1);
        MoveInfo.JoystickDir.y = BelraVex.UEMathUtil.Fix16ToFloat(msg.param2);
        MoveInfo.JoystickDir.Normalize();

        isHostInputing = true;
    }

    void OnMsgHstJump(UEMsg msg)
    {
    }

    void TestWallCollide()
    {
        Vector3 start = new Vector3(-17.13243f, 1.411f, 14.58844f);
        Vector3 dir = new Vector3(1.036834f, 0, 1.083963f);
        Vector3 extent = new Vector3(0.2f, 0.9f, 0.2f);
        BrushTraceInfo btrace = new BrushTraceInfo();
        btrace.Init(start, dir, extent, (int)ENVDEF.ENVTAG_WALL, false);
        bool ret = UECollision.AABBCollideWithBrush(btrace);
        if(ret)
        {
        }
    }

    void TestStepMove()
    {
        MoveTraceInfo traceinfo = new MoveTraceInfo();
        traceinfo.Extent = new Vector3(0.2f, 0.9f, 0.2f);
        traceinfo.Slope = 0.707f;
        traceinfo.WishSpd = 5.5f;
        traceinfo.Accel = 10.0f;
        traceinfo.MaxFallSpd = -50;
        traceinfo.Gravity = 9.81f;
        traceinfo.StepHeight = 0.5f;

        traceinfo.Start = new Vector3(94.25852f, 0.901f, 84.14938f);
        traceinfo.WishDir = new Vector3(-0.9705769f, 0, 0.2407912f);
        traceinfo.TimeSec = 0.071f;

        traceinfo.Velocity = new Vector3(-5.338173f, 0, 1.324352f);
        traceinfo.TPNormal = new Vector3(0.0f, 1.0f, 0.0f);

        UECollision.FullGroundMove(traceinfo);
        
        EnvTraceInfo envTrace = new EnvTraceInfo();
        envTrace.Start = traceinfo.End;
        envTrace.Delta = Vector3.up;
        envTrace.Extent = traceinfo.Extent;
        envTrace.TerStart = envTrace.Start;
        envTrace.TerStart.y -= envTrace.Extent.y;
        envTrace.CheckFlag = (uint)ENVDEF.ENVTAG_WALL;
        UECollision.CollideWithEnv(envTrace);
        if(envTrace.StartSolid)
        {
            BelraVex.UELogMan.LogMsg("error occurs", BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    void TestCollide(EnvTraceInfo envtrc)
    {
        Vector3 lastpoint = envtrc.Start;
        if (UECollision.CollideWithEnv(envtrc))
        {
            lastpoint = envtrc.Start + envtrc.Delta * envtrc.Fraction;
            BelraVex.UELogMan.LogMsg("end:start solid: " + envtrc.StartSolid + " fraction: " + envtrc.Fraction.ToString("f6") +
                " start:x " + envtrc.Start.x.ToString("f6") + " y:" + envtrc.Start.y.ToString("f6") + " z:" + envtrc.Start.z.ToString("f6")
                + " delta:x " + envtrc.Delta.x.ToString("f6") + " y:" + envtrc.Delta.y.ToString("f6") + " z:" + envtrc.Delta.z.ToString("f6"), BelraVex.LoggerFile.LF_DEFAULT);
        }

        envtrc.Start = lastpoint;
        bool blen = UECollision.CollideWithEnv(envtrc);
        if (envtrc.StartSolid)
        {
            BelraVex.UELogMan.LogMsg("error:start solid: " + envtrc.StartSolid + " fraction: " + envtrc.Fraction.ToString("f6") +
                " start:x " + envtrc.Start.x.ToString("f6") + " y:" + envtrc.Start.y.ToString("f6") + " z:" + envtrc.Start.z.ToString("f6")
                + " delta:x " + envtrc.Delta.x.ToString("f6") + " y:" + envtrc.Delta.y.ToString("f6") + " z:" + envtrc.Delta.z.ToString("f6"), BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    /// <summary>
    /// Casts a ray from the tapped screen point up to 2000 units. A ground or scene hit starts
    /// click-map navigation only in 2D camera mode, with the mark at the scene height under the
    /// hit. An object hit tries to select the NPC or player found.
    /// </summary>
    void OnMsgHstTap(UEMsg msg)
    {
        Vector2 tapPos = new Vector2(BelraVex.UEMathUtil.Fix16ToFloat(msg.param1), BelraVex.UEMathUtil.Fix16ToFloat(msg.param2));

        Ray ray = BelraVex.BelraVexRoot.UECamera.Camera.ScreenPointToRay(tapPos);

        UETraceRt traceResult;
        if(UECollision.RayTrace(ray.origin, ray.direction, 2000.0f, out traceResult, 0u) == true)
        {
            if(traceResult.hitEntity == (long)UETraceRt.EntityTag.Ground || traceResult.hitEntity == (long)UETraceRt.EntityTag.Env)
            {
                if(UEGlobal.IsCamGame2DMode())
                {
                    Vector3 hitEnvPos = traceResult.hitPos;
                    hitEnvPos.y = UECollision.VertRayTraceEnvHeight(hitEnvPos);
                    SetNavMarkShow(true, hitEnvPos);
                    var showNotify = true;
                    var isClickMap = true;                    
                    this.NavToPos(hitEnvPos, -1, null, false, showNotify, isClickMap);
                }
            }
            else
            {
                long targetId = 0;
                long newSelTargetId = 0;

                long resultID = traceResult.objectID;
                UEDungeon dungeon = UEGlobal.GetDungeon();
                // In BATTLE dungeons, taps on objects that are not attackable are ignored.
                if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
                {
                   if (AttackableJudgeByID(resultID) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
                        return;
                }

                switch (traceResult.hitEntity)
                {
                    case (uint)UETraceRt.EntityTag.Npc:
                        UENPC npc = UEGlobal.GetNPC(resultID, 0, false);
                        if (null == npc || npc.IsDead() || !npc.CanSelect())
                        {
                            return;
                        }

                        // Tapping the object that is already selected leaves newSelTargetId at 0,
                        // and UCSelectTarget ignores 0, so the selection does not change.
                        if (GetSelTarget() == resultID)
                        {
                            targetId = resultID;
                        }
                        else
                        {
                            newSelTargetId = resultID;
                        }
                        break;
                    case (uint)UETraceRt.EntityTag.Player:
                        UEElsePlayer elseplayer = UEGlobal.GetElsePlayer(resultID, 0, false);
                        if (null == elseplayer || elseplayer.IsDead())
                        {
                            return;
                        }

                        if (GetSelTarget() == resultID)
                        {
                            targetId = resultID;
                        }
                        else
                        {
                            newSelTargetId = resultID;
                        }
                        break;
                    default:
                        break;
                }

                UCSelectTarget(newSelTargetId);
            }
        }
    }

    /// <summary>
    /// param1 is the shortcut slot. The changed-shape set is used while a shape replaces the skill
    /// bar. A missing set or slot does nothing.
    /// </summary>
    void OnMsgCastSkill(UEMsg msg)
    {
        int shortcutId = (int)msg.param1;
        
        UEShortcutSet shortcutSet = null;
        if (IsUsingShapedSkill())
        {
            shortcutSet = UEShortcutMan.Get().GetChangedSCSet();
        }
        else
        {
            shortcutSet = UEShortcutMan.Get().GetNormalSCSet();
        }

        if (null == shortcutSet)
        {
            return;
        }
        
        UEShortcut shortcut = shortcutSet.GetShortcut(shortcutId);

        if (null != shortcut)
        {
            shortcut.Execute();
        }
    }    

    /// <summary>
    /// Handles the auto-select key under the configured strategy. COUNTER_ATTACK selects a fresh
    /// attacker that is not yet selected and returns. NEAREST picks the nearest enemy player or NPC
    /// and always returns. Every other case, including COUNTER_ATTACK with no attacker to switch
    /// to, falls through to the tab cycle below.
    /// </summary>
    void OnMsgHstAutoSelect(UEMsg msg)
    {
        // Starting distance cap, kept for the NEAREST scan and the tab-cycle searches.
        float fDist = 10000;
        long newTarget = 0;

        UEConfig config = UEGlobal.GetConfig();
        if (config == null)
            return;

        if (UEConfig.TargetSelectStrategy.COUNTER_ATTACK == config.SysSet.targetStrategy)
        {            
            // The attacker is consumed either way, so the next press falls through to the tab
            // cycle.
            if (latestAttacker > 0)
            {
                if (GetSelTarget() != latestAttacker)
                {
                    UCSelectTarget(latestAttacker);
                    SetLatestAttacker(0);
                    return;
                }
                else
                {
                    SetLatestAttacker(0);
                }
            }
        }
        else if (UEConfig.TargetSelectStrategy.NEAREST == config.SysSet.targetStrategy)
        {
            // Players first: the nearest attackable, in-view player within 50 units becomes the
            // candidate.
            UEPlayerMan playerman = UEGlobal.GetPlayerMan();
            if (playerman != null)
            {
                Dictionary<long, UEElsePlayer> playerList = playerman.GetPlayerDict();
                if (playerList != null)
                {
                    List<long> keyList = new List<long>(playerList.Keys);
                    for (int i = 0; i < keyList.Count; ++i)
                    {
                        UEElsePlayer elsePlayer = playerList[keyList[i]];
                        if (elsePlayer == null)
                            continue;
                        long currPlayerId = elsePlayer.CID;
                        // 判定是否为敌人
                        if (AttackableJudgeByID(currPlayerId) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
                        {
                            continue;
                        }
                        // 判定距离
                        float dist = elsePlayer.DistToHost;
                        if (dist > 50.0f)
                        {
                            continue;
                        }
                        // 判定视野
                        if (!elsePlayer.IsInViewFrustum())
                        {
                            continue;
                        }

                        if (dist < fDist)
                        {
                            fDist = dist;
                            newTarget = currPlayerId;
                        }

                    }
                }
            }

            UENPCMan npcman = UEGlobal.GetNPCMan();
            if (npcman != null)
            {
                Dictionary<long, UENPC> npcList = npcman.GetNpcDict();
                if (npcList != null)
                {
                    List<long> keyList = new List<long>(npcList.Keys);
                    for (int i = 0; i < keyList.Count; ++i)
                    {
                        UENPC currNpc = npcList[keyList[i]];
                        if (null == currNpc)
                            continue;
                        long currNpcId = currNpc.NID;
                        
                        // Passing fDist as the cap means an NPC must be, horizontally, no farther
                        // than the best player found so far. The final comparison then uses
                        // DistToHost.
                        if (!IsNpcCanAutoSelect(currNpc, fDist))
                        {
                            continue;
                        }
                        // 判定是否为敌人
                        if (AttackableJudgeByID(currNpcId) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
                        {
                            continue;
                        }
                        // 判定距离
                        float dist = currNpc.DistToHost;
                        if (dist > 50.0f)
                        {
                            continue;
                        }
                        // 判定视野
                        if (!currNpc.IsInViewFrustum())
                        {
                            continue;
                        }

                        if (dist < fDist)
                        {
                            fDist = dist;
                            newTarget = currNpcId;
                        }
                    }
                }
            }

            // In the NEAREST strategy, a selection is made only when a candidate was found;
            // nothing else happens.
            if (newTarget > 0)
            {
                UCSelectTarget(newTarget);
            }

            return;
        }

        long curTarget = GetSelTarget();
        // The host selecting itself counts as no target. Any other current target is added to the
        // history if missing.
        if (curTarget == this.CID)
        {
            curTarget = 0;
        }
        else
        {
            if (!mLstTabSelTarget.Contains(curTarget))
            {
                mLstTabSelTarget.Add(curTarget);
            }
        }

        // 选择对像类型
        TAB_SEL_TYPE tabSelType = TAB_SEL_TYPE.TAB_SEL_PLAYER_FIRST;

        // 联盟战优先选择玩家
        if (IsInLeagueWarState() && UEPlayerUtil.IsHostInLeagueWarRegion())
        {
            // In league war, inside the league-war region, only league-war-aware player selection
            // is used.
            tabSelType = TAB_SEL_TYPE.TAB_SEL_LEAGUE_WAR_PLAYER_ONLY;
        }

        // 当前选中对像顺序改变
        if (curTarget == 0)
        {// 没有选中对像
            // With no target, the history is cleared so the cycle starts over.
            mLstTabSelTarget.Clear();
        }
        else
        {
            // Drops history entries whose object can no longer be found, is a hidden NPC, or is
            // over 50 units away. Those leave dist at -1 or above 50. The i-- keeps the index on
            // the element that moved into the removed slot.
            for (int i = 0; i < mLstTabSelTarget.Count; i++)
            {
                float dist = -1.0f;
                long idTarget = mLstTabSelTarget[i];

                if (UENetDef.IsNPCID(idTarget))
                {
                    if (tabSelType != TAB_SEL_TYPE.TAB_SEL_PLAYER_ONLY)
                    {
                        UENPC npc = UEGlobal.GetNPC(idTarget, 0, false);
                        if (null != npc && !npc.IsHide())
                        {
                            dist = npc.DistToHost;
                        }
                    }
                }
                else if (UENetDef.IsPlayerID(idTarget) && tabSelType != TAB_SEL_TYPE.TAB_SEL_NPC_ONLY)
                {
                    UEPlayer elseplayer = UEGlobal.GetElsePlayer(idTarget, 0, false);
                    if (elseplayer != null)
                    {
                        dist = elseplayer.DistToHost;
                    }
                }

                if (dist < 0.0f || dist > 50.0f)
                {// 对像从队列删除
                    mLstTabSelTarget.RemoveAt(i);
                    i--;
                }
            }
        }

        // 寻找下一个目标
        switch (tabSelType)
        {
            case TAB_SEL_TYPE.TAB_SEL_NPC_FIRST:
                newTarget = GetTabSelNPC(fDist, mLstTabSelTarget);
                if (newTarget != 0)
                {
                    newTarget = GetTabSelPlayer(fDist);
                }
                break;
            // Default mode: players first, NPCs only when no player qualifies.
            case TAB_SEL_TYPE.TAB_SEL_PLAYER_FIRST:
                newTarget = GetTabSelPlayer(fDist);
                if (newTarget == 0)
                {
                    newTarget = GetTabSelNPC(fDist, mLstTabSelTarget);
                }
                break;
            case TAB_SEL_TYPE.TAB_SEL_NPC_ONLY:
                newTarget = GetTabSelNPC(fDist, mLstTabSelTarget);
                break;
            case TAB_SEL_TYPE.TAB_SEL_PLAYER_ONLY:
                newTarget = GetTabSelPlayer(fDist);
                break;
            case TAB_SEL_TYPE.TAB_SEL_LEAGUE_WAR_PLAYER_ONLY:
                newTarget = GetTabSelLeagueWarPlayer(fDist);
                break;
        }

        // History cap. When the history is full, entries shift left, dropping the oldest, and the
        // new target goes last. Example: [A, B, C, D] plus E becomes [B, C, D, E].
        int maxLstTabSel = 4;
        // 更新优先选择队列
        if (newTarget != 0)
        {
            // 更新选中目标顺序列表
            if (mLstTabSelTarget.Count >= maxLstTabSel)
            {
                // Shift loop; idx ends at the last slot, where newTarget is written.
                int idx = 0;
                for (; idx < mLstTabSelTarget.Count - 1; idx++)
                {
                    mLstTabSelTarget[idx] = mLstTabSelTarget[idx + 1];
                }

                mLstTabSelTarget[idx] = newTarget;
            }
            else
            {
                mLstTabSelTarget.Add(newTarget);
            }
        }
        else
        {
            // 找不到下一个，使用最后选择的目标
            if (mLstTabSelTarget.Count > 0)
            {
                // With no new candidate, the cycle moves to the history entry after the current
                // target and wraps around. Example: [A, B, C] with C current gives (2 + 1) % 3 =
                // 0, which is A. If the current target is missing, -1 + 1 gives index 0.
                int curTarIdx = -1;
                for (int i = 0; i < mLstTabSelTarget.Count; i++)
                {
                    if (mLstTabSelTarget[i] == curTarget)
                    {
                        curTarIdx = i;
                        break;
                    }
                }

                curTarIdx = (curTarIdx+1) % mLstTabSelTarget.Count;

                newTarget = mLstTabSelTarget[curTarIdx];
            }
        }

        // 没有选择到目标
        if (newTarget == 0)
        {
            // The "select none" arrow animation plays only when nothing at all is selected;
            // otherwise the current selection stays.
            if (GetSelTarget() <= 0)
            {
                PlaySelectNoneAni();
            }
            return;
        }

        // 选择目标
        UCSelectTarget(newTarget);
    }

    public int MaxActiveEffectLvl { get; protected set; }
    public int MaxEffectLvl { get; protected set; }

    public int PlayerLevelBeginDungeon { get; set; }

    /// <summary>
    /// The fighting pose is also used during the prepare-fighting window.
    /// </summary>
    public override bool ShouldPlayFightingAction()
    {
        return Fighting || PrepareFighting;
    }

    /// <summary>
    /// True in the move or path-move state, or while the skill visual moves the host. While hugged,
    /// it reports the buddy's movement. As a passenger on another player's multi-person mount, it
    /// mirrors the driver.
    /// </summary>
    public override bool IsMoving()
    {
        if (null != FSM)
        {
            if (null != FSM.GetCurStateAs_Move() ||
                null != FSM.GetCurStateAs_PathMove() ||
                FSM.SkillVisual.IsMoving())
            {
                return true;
            }
        }

        if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED &&
            PlayerMan != null)
        {
            UEElsePlayer bindBuddy = PlayerMan.GetElsePlayer(BindBuddyID);
            if (bindBuddy != null && bindBuddy.IsMoving())
            {
                return true;
            }
        }

        // 作为多人坐骑的载客者
        UEPlayer mountdriver = UEGlobal.GetPlayer(MultiMountLeader);
        if ((mountdriver != null)
            && (!mountdriver.IsHostPlayer())
            && (mountdriver.isRidingMultiMountWithOther()))
        {
            return mountdriver.IsMoving();
        }

        return false;
    }

    /// <summary>
    /// Returns zero when not moving. The move state uses the FSM push direction and path-move uses
    /// its own push direction. Movement that comes only from a skill, a hug buddy or a mount driver
    /// also returns zero.
    /// </summary>
    public override Vector3 GetMoveDir()
    {
        if (!IsMoving())
        {
            return Vector3.zero;
        }

        var stateMove = null != FSM ? FSM.GetCurStateAs_Move() : null;
        if (null != stateMove)
        {
            return FSM.PushInfo.PushDir;
        }

        var statePathMove = null != FSM ? FSM.GetCurStateAs_PathMove() : null;
        if (null != statePathMove)
        {
            return statePathMove.PushDir;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Applies a death locally: sets the dead bit, records the killer and raises the host by 0.1.
    /// The FSM gets a dead event with corpse = false, unlike the corpse = true used when already
    /// dead at load. It also turns on ground-normal alignment and the death screen effect, and asks
    /// for the enemy list again.
    /// </summary>
    public void Killed(long idKiller, bool autoRevive = false)
    {
        States |= (ulong)ObjectState.STATE_DEAD;
        IdKiller = idKiller;
        DieInSight = true;

        Vector3 pos = GetPos();
        pos.y += 0.1f;
        SetPos(pos);

        FSM.GetEventParam().corpse = false;
        FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        UseGroundNormal = true;

        UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
        if (imageEffect != null)
        {
            imageEffect.SetDeadEffect(true, -1.0f);
        }

        UEC2SDlv.GetEnemyInfo(CID);
    }

    /// <summary>
    /// Applies a server-set position and direction. An auto-moving move state gets
    /// AfterTransmit(500). A dead host gets a corpse dead event. A host neither casting (enchant)
    /// nor path moving has its state reset. Casting and path moving keep their state.
    /// </summary>
    public void OnResetHostPosDir(Vector3 pos, Vector3 dir, bool lockpos = true)
    {
        UEHostStateMove stateMove = FSM.GetCurStateAs_Move();
        UEHostStateEnchant stateEnchant = FSM.GetCurStateAs_Enchant();
        if (stateMove != null && FSM.AutoMove.Moving)
        {
            stateMove.AfterTransmit(500);
        }
        else if (IsDead())
        {
            FSM.GetEventParam().corpse = true;
            FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        }
        else if (stateEnchant == null && FSM.GetCurStateAs_PathMove() == null)
        {
            FSM.ResetState(true);
            FSM.OnPosReset(lockpos);
        }

        Vector3 start = pos;
        start.y += PlayerAABB.Extents.y + MoveCD.StepHeight * 2;

        Vector3 hit = pos;
        Vector3 normal = Vector3.up;
        // A traced normal is used only if normal.y ≥ 0.707, which means slopes up to about 45
        // degrees; steeper hits fall back to a flat normal. Unlike InitReset, the position itself
        // is not snapped.
        if (UECollision.VertAABBTrace(start, PlayerAABB.Extents, ref hit, ref normal) && normal.y >= 0.707f)
        {
            ResetGroundNormal(normal);
        }
        else
        {
            ResetGroundNormal(Vector3.up);
        }

        MoveCtrl.OnHostTransport(pos, dir);
        SetPos(pos);
        SetDir(dir);
    }

    /// <summary>
    /// A null command is ignored. MaxHP and MaxMP go to the base fields, and everything else goes
    /// through SetExtProp.
    /// </summary>
    public void OnMsgSetExtentProp(UEGSS2COwnExtProp cmd)
    {
        if (cmd == null)
        {
            return;
        }

        MaxHP = cmd.maxHp;
        MaxMP = cmd.maxMp;
        SetExtProp(ExtProp, cmd);
    }

    // the properties of a UEGSS2COwnExtProp (the host's, or an observed player's) into a prop set
    public static void SetExtProp(UEHostDef.HostProp ExtProp, UEGSS2COwnExtProp cmd)
    {
        // Field-by-field copy. IsInited is set only after every field is written.
        ExtProp.maxXP = cmd.maxXp;
        ExtProp.hpGen = cmd.hpGen;
        ExtProp.mpGen = cmd.mpGen;
        ExtProp.xpGen = cmd.xpGen;
        ExtProp.propDmg = cmd.propDmg;
        ExtProp.propDef = cmd.propDef;
        ExtProp.luckHealRate = cmd.luckHealRate;
        ExtProp.master = cmd.master;
        ExtProp.resist = cmd.resist;
        ExtProp.runSpeed = cmd.runSpeed;
        ExtProp.mountSpeed = cmd.mountSpeed;
        ExtProp.flySpeed = cmd.flySpeed;
        ExtProp.attack = cmd.attack;
        ExtProp.armor = cmd.armor;
        ExtProp.dmgLow = cmd.dmgLow;
        ExtProp.dmgHigh = cmd.dmgHigh;
        ExtProp.def = cmd.def;
        ExtProp.specDamage = cmd.specDamage;
        ExtProp.specDefense = cmd.specDefense;
        ExtProp.dmgRatio = cmd.dmgRatio;
        ExtProp.critRate = cmd.critRate;
        ExtProp.critDmgRatio = cmd.critDmgRatio;
        ExtProp.impairCritRate = cmd.impairCritRate;
        ExtProp.impairCritDmgRatio = cmd.impairCritDmgRatio;
        ExtProp.luckDmgRate = cmd.luckDmgRate;
        ExtProp.directDmgRate = cmd.directDmgRate;
        ExtProp.expAddon = cmd.expAddon;
        ExtProp.healAddon = cmd.healAddon;
        ExtProp.IsInited = true;
    }

    public SkillBuffRequire GetSkillBuffReqConfig(int idSkill)
    {
        return null;
    }

    public byte GetLockEnemyState()
    {
        return 1;
    }

    public UEObjectDef.TARGET_JUDGE BlessableJudgeByID(long idTarget)
    {
        return BlessableJudge(UEGlobal.GetObject(idTarget, 0, false));
    }

    /// <summary>
    /// Null gives INVALID. The host itself is blessable only while alive, and every other object is
    /// OK.
    /// </summary>
    public UEObjectDef.TARGET_JUDGE BlessableJudge(UEObject obj)
    {
        if (null == obj)
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_INVALID;
        }

        if (obj.IsHostPlayer())
        {
            return IsDead() ? UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK : UEObjectDef.TARGET_JUDGE.JUDGE_OK;
        }

        if (obj.IsNPC())
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_OK;
        }

        if (obj.IsElsePlayer())
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_OK;
        }

        return UEObjectDef.TARGET_JUDGE.JUDGE_OK;
    }

    public UEObjectDef.TARGET_JUDGE AttackableJudgeByID(long idTarget, GNETSKILL.SKILL_TYPE iSkillType = GNETSKILL.SKILL_TYPE.TYPE_COUNT, bool showHint = false)
    {
        // The lookup here passes true as its third argument, where the rest of this class passes
        // false. The default TYPE_COUNT means no particular skill type.
        return AttackableJudge(UEGlobal.GetObject(idTarget, 0, true), iSkillType, showHint);
    }

    /// <summary>
    /// Null gives INVALID and bless skills are never attack targets. NPCs go through IsEnemyNPC and
    /// players through IsEnemyElsePlayer, with an optional error notice for the reason found. Any
    /// other object, or a player that is not a UEElsePlayer (the cast then yields null), gives
    /// NOTOK.
    /// </summary>
    public UEObjectDef.TARGET_JUDGE AttackableJudge(UEObject obj, GNETSKILL.SKILL_TYPE type, bool showHint = false)
    {
        if (null == obj)
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_INVALID;
        }

        if (type == GNETSKILL.SKILL_TYPE.TYPE_BLESS)
        {
            return UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
        }

        if (obj.IsNPC())
        {
            return IsEnemyNPC(obj as UENPC) ? UEObjectDef.TARGET_JUDGE.JUDGE_OK : UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
        }

        if (obj.IsPlayer())
        {
            REASON reason;
            bool isEnemy = IsEnemyElsePlayer(obj as UEElsePlayer, out reason);
            if (showHint)
            {
                // Only these reasons show a notice. NONE, PK_LEVEL_INVADER and PK_LEVEL_RED reject
                // silently.
                switch (reason)
                {
                    case REASON.HOST_IN_SANCTUARY:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_SELF_IN_SANCTUARY"), DlgTipMan.MessageType.ERROR, false);
                        break;
                    case REASON.ELSE_IN_SANCTUARY:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_ELSE_IN_SANCTUARY"), DlgTipMan.MessageType.ERROR, false);
                        break;
                    case REASON.HOST_LOW_LEVEL:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_HOST_LOW_LEVEL"), DlgTipMan.MessageType.ERROR, false);
                        break;
                    case REASON.ELSE_LOW_LEVEL:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_ELSE_LOW_LEVEL"), DlgTipMan.MessageType.ERROR, false);
                        break;
                    case REASON.ELSE_TEAM_MATE:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_ELSE_TEAM_MATE"), DlgTipMan.MessageType.ERROR, false);
                        break;
                    case REASON.NOT_ENEMY_CAMP:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_NOT_ENEMY_CAMP"), DlgTipMan.MessageType.ERROR, false);
                        break;
                    case REASON.PK_LEVEL_WHITE:
                        UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_PK_LEVEL_WHITE"), DlgTipMan.MessageType.ERROR, false);
                        break;
                }
            }

            return isEnemy ? UEObjectDef.TARGET_JUDGE.JUDGE_OK : UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
        }

        return UEObjectDef.TARGET_JUDGE.JUDGE_NOTOK;
    }

    public bool IsCastingSkill(uint skillId)
    {
        // False for 0, so "no skill" never matches.
        if (FSM.CurCastSkill <= 0 || FSM.CurCastSkill != skillId)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Instant skills play the action at once on the host, and on the servant and following if
    /// present, aimed at the target entity found from param.target. Other skills fill the FSM's
    /// perform parameters, show the skill visual and raise the perform event.
    /// </summary>
    public bool DoPerformStateTrans(PERFORM_PARAM param, long idTarget, Vector3 pvCastPos, Vector3 pvMovePos)
    {
        if (UESkill.IsInstant(param.skill.GetEssence()))
        {
            BelraVex.UEEntity targetEntity = null;
            if (param.target > 0)
            {
                if (UENetDef.IsNPCID(param.target))
                {
                    UENPC npc = UEGlobal.GetNPC(param.target, 0, false);
                    if (null != npc)
                    {
                        targetEntity = npc.GetActiveEntity(false);
                    }
                }
                else if (UENetDef.IsPlayerID(param.target))
                {
                    UEPlayer player = UEGlobal.GetPlayer(param.target, 0, false);
                    if (null != player)
                    {
                        targetEntity = player.GetActiveEntity(false);
                    }
                }
            }

            SkillATTParam attParam = new SkillATTParam(targetEntity, pvCastPos);
            PlaySkillAction(param.skill.GetActName(param.nPerform), true, param.skill.GetActTime(-1), attParam);

            SkillATTParam servantAttParam = new SkillATTParam(targetEntity, pvCastPos);
            if (null != Servant)
            {
                Servant.PlaySkillAction(param.skill.GetServantActName(param.nPerform), true, param.skill.GetServantActTime(-1), servantAttParam);
            }

            SkillATTParam followingAttParam = new SkillATTParam(targetEntity, pvCastPos);
            if (null != Following)
            {
                Following.PlaySkillAction(param.skill.GetFollowingActName(param.nPerform), true, param.skill.GetFollowingActTime(-1), followingAttParam);
            }
        }
        else
        {
            EventParamPerform perform = FSM.Param.Perform;
            perform.SetParam(idTarget, pvCastPos, param.iSklLvl, param.nPerform, param.iPerfTime, param.wChargeTime, param.wChargeMax, param.nPerfCycleCount, pvMovePos, param.skill);
            if (null == perform)
            {
                return false;
            }

            FSM.SkillVisual.ShowSkillVisual(perform);
            FSM.OnEvent(EVENT_ID.EVENT_PERFORM);
        }

        return true;
    }

    /// <summary>
    /// Applies a server damage report. HP is lowered and clamped at 0, damage text is shown, and
    /// the skill handler is told. The attacker is recorded as an interactor, flagged when it is the
    /// current duel opponent, and plays its hit animation on the host.
    /// </summary>
    public void OnCmd_ObjectBeAttacked(UEGSS2CObjBeAttacked cmd)
    {
        CurHP -= cmd.damage;
        if (CurHP < 0)
        {
            CurHP = 0;
        }

        UEObjectUtil.ShowDamageInfo(cmd.attacker, CID, cmd.damage, cmd.flags);

        if (skillHandeler != null)
        {
            skillHandeler.OnAttackDamage(cmd.attacker, cmd.victim, cmd.damage);
        }

        if (null != UEGlobal.GetHostInteratorMan())
        {
            bool inDuel = DuelInfo.DuelState == DUEL_INFO.DUEL_STATE.STATE_IN_DUEL && DuelInfo.DuelTarget == cmd.attacker;
            UEGlobal.GetHostInteratorMan().AddInterator(cmd.attacker, INTERACT_TYPE.ATTACK_HOST, inDuel);
        }

        UESkill skill = UESkill.CreateSkill(cmd.skill);
        if (null != skill)
        {
            BelraVex.UEActorEntity victimEntity = GetActiveEntity(false);
            skill.SetParam(cmd.actAni);
            skill.SetCurrProcessIndex(cmd.attack_stage);

            if (UENetDef.IsPlayerID(cmd.attacker))
            {
                UEPlayer attacker = UEGlobal.GetPlayerMan().GetPlayer(cmd.attacker, 0, false);
                if (null != attacker)
                {
                    attacker.PlayAtt(skill.GetVictimActName(-1), victimEntity);
                }
            }
            else if (UENetDef.IsNPCID(cmd.attacker))
            {
                UENPC attacker = UEGlobal.GetNPC(cmd.attacker, 0, false);
                if (null != attacker)
                {
                    attacker.PlayAtt(skill.GetVictimActName(-1), victimEntity);
                }
            }
            else if (UENetDef.IsSubObjID(cmd.attacker))
            {
                UESubObj attacker = UEGlobal.GetSubObj(cmd.attacker, 0);
                if (null != attacker)
                {
                    attacker.PlayAtt(skill.GetVictimActName(-1), victimEntity);
                }
            }
        }

        // A sub-object attacker is credited to its owner. A sub-object that is not found, or has
        // no owner, leaves latestAttacker unchanged.
        if (UENetDef.IsSubObjID(cmd.attacker))
        {
            UESubObj subObj = UEGlobal.GetSubObj(cmd.attacker, 0);
            if (null != subObj && subObj.ObjInfo.ownerID > 0)
            {
                SetLatestAttacker(subObj.ObjInfo.ownerID);
            }
        }
        else
        {
            SetLatestAttacker(cmd.attacker);
        }
    }

    /// <summary>
    /// Attackable NPCs whose camp overlaps the host's enemy camps. A zero EnemyCampMask makes no
    /// NPC an enemy.
    /// </summary>
    public bool IsEnemyNPC(UENPC npc)
    {
        if (null == npc)
        {
            return false;
        }

        if (!npc.CanBeAttacked())
        {
            return false;
        }

        if ((EnemyCampMask & npc.CampMask) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns false when a blocking condition for the work type holds. USEITEM and unknown types
    /// always return true. MOVETO and AUTOMOVE share one list. CASTSKILL, MOUNT, GATHER, HUG and
    /// DUEL also block the hugging side. Casting and hugging are blocked while mounted, and
    /// mounting and hugging while fighting or preparing to fight.
    /// </summary>
    public bool CanDo(CANDO_WORK work)
    {
        bool canDo = true;
        switch (work)
        {
            case CANDO_WORK.MOVETO:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED
                    || IsInParade() || isMultiMountTaker()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            case CANDO_WORK.CASTSKILL:
                if (IsDead() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
                    || MountID > 0 || IsInParade() || isRidingMultiMountWithOther()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            case CANDO_WORK.USEITEM:
                break;
            case CANDO_WORK.AUTOMOVE:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED
                    || IsInParade() || isMultiMountTaker()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            case CANDO_WORK.MOUNT:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
                    || Fighting || PrepareFighting || IsInParade()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            case CANDO_WORK.GATHER:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
                    || IsInParade() || isRidingMultiMountWithOther()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            case CANDO_WORK.HUG:
                if (IsDead() || IsIdle() || IsRoot() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
                    || Fighting || PrepareFighting || MountID > 0 || IsInParade() || isRidingMultiMountWithOther()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            case CANDO_WORK.DUEL:
                if (IsDead() || IsPathMoving() || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
                    || IsInParade() || isRidingMultiMountWithOther()
                    || (furnitureInteract != null && furnitureInteract.isInFurnitureInteraction()))
                {
                    canDo = false;
                }
                break;
            default:
                break;
        }

        return canDo;
    }

    public bool IsInParade()
    {
        // A wedding parade is recognized by the FSM state id.
        if (FSM != null && FSM.curState != null && FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            return true;
        }

        return false;
    }

    public MRC_TYPE CheckMountCondition()
    {
        // Any CanDo(MOUNT) failure, including fighting, is reported as an invalid state.
        if (!CanDo(CANDO_WORK.MOUNT))
        {
            return MRC_TYPE.MRC_INVALID_STATE;
        }

        if(this.Fighting)
        {
            return MRC_TYPE.MRC_COMBAT_DISABLED;
        }
        return MRC_TYPE.MRC_SUCCESS;
    }

    /// <summary>
    /// Builds the skill-driven move. cmd.duration is used in milliseconds for the counter and in
    /// seconds for the physics. The fall starts 0.2 s before the end. Example: 1200 ms, 6 units,
    /// height 2 gives speedH 5, downTime 1.0, upTime 0.4, gravityUp 4 / 0.16 = 25, start speed 10,
    /// gravityDown 25 and floatTime 0.6.
    /// </summary>
    public void OnCmdSkillMoveNotify(UEGSS2CSkillMoveNotify cmd)
    {
        UESkillVisual.MoveParam moveParam = new UESkillVisual.MoveParam();
        moveParam.moveSrcType = UESkillVisual.MoveSourceType.CONTROLLED;
        if (cmd.type == 0)
        {
            moveParam.moveDir = UESkillVisual.MoveDir.backward;
        }
        else
        {
            moveParam.moveDir = UESkillVisual.MoveDir.forward;
        }

        if (cmd.height > 0)
        {
            moveParam.moveType = UESkillVisual.MoveType.JUMP;
        }
        else
        {
            moveParam.moveType = UESkillVisual.MoveType.LINEAR;
        }

        moveParam.moveCnt.period = cmd.duration;

        float totalTime = cmd.duration * 0.001f;
        moveParam.downTime = Mathf.Max(0.0f, cmd.duration * 0.001f - 0.2f);

        moveParam.fromPos = GetPos();
        moveParam.toPos = cmd.pos;
        moveParam.lastRealPos = moveParam.fromPos;

        moveParam.moveDirH = moveParam.toPos - moveParam.fromPos;
        moveParam.moveDirH.y = 0;
        moveParam.speedH = moveParam.moveDirH.magnitude / totalTime;
        moveParam.moveDirH.Normalize();

        if (moveParam.moveType == UESkillVisual.MoveType.JUMP)
        {
            moveParam.upTime = moveParam.downTime * 0.4f;
            float floatTime = moveParam.downTime * 0.4f;

            moveParam.maxHeight = cmd.height;
            // From h = g·t²/2, g = 2h/t², and the launch speed g·t reaches height h after upTime.
            moveParam.gravityUp = moveParam.maxHeight * 2 / (moveParam.upTime * moveParam.upTime);
            moveParam.speedVStart = moveParam.gravityUp * moveParam.upTime;
            moveParam.gravityDown = moveParam.maxHeight * 2 / (floatTime * floatTime);

            moveParam.floatTime = moveParam.downTime - floatTime;
        }

        FSM.SkillVisual.PlayMoveParam(moveParam);
    }

    /// <summary>
    /// The position is applied even when the host is alive, and ground-normal alignment is turned
    /// off either way. Only a dead host has its dead bit cleared. If the FSM is still in the dead
    /// state, the host is moved to stand and the death screen effect is removed.
    /// </summary>
    public void Revive(UEGSS2CPlayerRevive cmd)
    {        
        SetPos(cmd.pos);

        UEHostState state = FSM.curState as UEHostState;

        // 复位pos之后，不会再沿用之前的地面法线
        UseGroundNormal = false;

        if (!IsDead())
        {
            return;
        }

        States &= (~((ulong)ObjectState.STATE_DEAD));
        DieInSight = false;
        if (null != state && state.idState == STATE_ID.STATE_DEAD)
        {
            FSM.ChangeCurState(STATE_ID.STATE_STAND, EVENT_ID.EVENT_STAND);
            UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
            if (imageEffect != null)
            {
                imageEffect.SetDeadEffect(false, -1.0f);
            }
        }                 
    }

    // cmd callback
    public void OnGSCmdStopSkill(UEGSS2CStopSkill cmd)
    {
        // Ends a cast on server order. It records the shortcut cooldown and, if still casting,
        // locks the host's facing on the current target for 3000 ms, or 6000 ms for a boss NPC. It
        // then clears the cast skill, raises the interrupt event, and brings back the QTE panel if
        // the stopped skill was the last QTE skill sent.
        UEShortcutMan.Get().SetShortcutTime(cmd.idSkill);

        // 锁定3秒朝向攻击对象
        UEHostStateEnchant state = FSM.GetCurStateAs_Enchant();
        if (null != state)
        {
            uint lockTime = 3000;
            long targetId = GetSelTarget();

            if (UENetDef.IsNPCID(targetId))
            {
                UENPC npc = UEGlobal.GetNPC(targetId, 0, false);
                if (npc != null && npc.IsBoss())
                {
                    lockTime = 3000 * 2;
                }
            }

            LockFaceTo(targetId, lockTime);            
        }

        FSM.CurCastSkill = 0;
        
        FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);

        if (QTEMan.lastSendQTESkillId == cmd.idSkill && InQTEState)
        {
            QTEMan.ShowQTE();
        }  

        DlgSkillSequence skillSequence = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if (null != skillSequence && skillSequence.IsShow())
        {
            skillSequence.StopSkill(cmd.idSkill);
        }

        var pMan = UEGlobal.GetProgerssMan();
        if (null != pMan)
        {
            pMan.Hide(UEProgressMan.DlgProgressType.Skill);
        }
    }

    /// <summary>
    /// dir is left unchanged when there is no target. The result is not normalized.
    /// </summary>
    public void Get3DDirToTarget(ref Vector3 dir)
    {
        UEObject obj = UEGlobal.GetObject(GetSelTarget(), 0, false);
        if (null == obj)
        {
            return;
        }
        dir = obj.GetPos() - GetPos();
    }

    // cure
    void CheckCureFriendPlayer()
    {
        // Runs each tick. While neither curing nor being cured, it sends a cure command for
        // whatever friendly player the player manager offers, and keeps sending on later ticks as
        // long as both flags stay false.
        if (this.CureParam.isBeingCured || this.CureParam.isCuringOther)
        {
            return;
        }

        UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
        if (null == playerMan)
        {
            return;
        }        

        UEElsePlayer elsePlayer = playerMan.GetCanCureFriendPlayer();
        if (null == elsePlayer)
        {
            return;
        }

        UEC2SCmd.CmdCureFriendPlayer(elsePlayer.CID);
    }

    /// <summary>
    /// Shows a gather warning if the 10-second throttle is full or the result differs from the last
    /// one shown. Only the team, team-leader and home-gift results have text. Showing one records
    /// it and restarts the throttle.
    /// </summary>
    void HintGatherCheckRet(uint checkret)
    {
        if (mCntGatherHint.IsFull() || checkret != mCurGatherHint)
        {
            string text = null;
            switch (checkret)
            {
                case UEMatter.GATHER_CHECK.CHECK_TEAM:
                    text = UEGlobal.GetString("GATHER_CHECK_TEAM");                        
                    break;
                case UEMatter.GATHER_CHECK.CHECK_TEAM_LEADER:
                    text = UEGlobal.GetString("GATHER_CHECK_TEAM_LEADER");
                    break;
                case UEMatter.GATHER_CHECK.CHECK_HOME_GIFT:
                    text = UEGlobal.GetString("GATHER_CHECK_HOME_GIFT_HOSTPLAYER");                        
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(text))
            {
                UEGlobal.ShowNotify(text, DlgTipMan.MessageType.ERROR, false);
                mCurGatherHint = checkret;
                mCntGatherHint.Reset(false);
            }
        }
    }
    
    // gather
    void CheckGatherMine(uint deltime)
    {
        // Three phases. While gathering, the gather is cancelled if the mine is gone or farther
        // than its stop distance. With a pending mine, the nearest gatherable mine is found again;
        // the gather is dropped if a check fails or the nearest mine changed, otherwise cntStart
        // counts up and the gather command is sent when it fills. When idle and CanDo(GATHER)
        // allows it, the nearest mine that passes all checks becomes pending.
        if (GatherParam.isGathering)
        {
            // check
            UEMatterMine mine = UEGlobal.GetMatter(GatherParam.midGathering) as UEMatterMine;
            if (mine == null || mine.DistToHost > mine.MineConf.stop_gather_dist)
            {
                GatherParam.Reset();
            }
        }
        else
        {
            if (GatherParam.midToGather > 0)
            {
                UEMatterMineMan mineMan = UEGlobal.GetMatterMan();
                UEMatterMine mine = mineMan != null ? mineMan.FindNearestGatherableMine(false, 0xFFFFFF9Fu) : null;
                if (null == mine)
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                    return;
                }

                if (UEMatter.GATHER_CHECK.CHECK_OK != mine.GatherCheck(false, UEMatter.GATHER_CHECK.CHECK_TEAM))
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                    HintGatherCheckRet(UEMatter.GATHER_CHECK.CHECK_TEAM);
                }
                else if (UEMatter.GATHER_CHECK.CHECK_OK != mine.GatherCheck(false, UEMatter.GATHER_CHECK.CHECK_TEAM_LEADER))
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                    HintGatherCheckRet(UEMatter.GATHER_CHECK.CHECK_TEAM_LEADER);
                }
                else if (UEMatter.GATHER_CHECK.CHECK_OK != mine.GatherCheck(false, UEMatter.GATHER_CHECK.CHECK_HOME_GIFT))
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                    HintGatherCheckRet(UEMatter.GATHER_CHECK.CHECK_HOME_GIFT);
                }
                else if (mine.MID != GatherParam.midToGather)
                {
                    GatherParam.Reset();
                    GatherParam.midToGather = 0;
                }
                else
                {
                    GatherParam.cntStart.IncCounter(deltime);

                    if (GatherParam.cntStart.IsFull())
                    {                        
                        UEC2SCmd.CmdGatherMatter(mine.MID, mine.MineConf.taskID, mine.MineConf.taskID2);
                        GatherParam.Reset();
                    }
                }
            }
            else
            {
                if (CanDo(CANDO_WORK.GATHER))
                {
                    UEMatterMineMan mineMan = UEGlobal.GetMatterMan();
                    // This search uses a different filter value from the pending phase above.
                    UEMatterMine mine = mineMan != null ? mineMan.FindNearestGatherableMine(false, 0xFFFFFE9Fu) : null;
                    if (null != mine)
                    {
                        if (UEMatter.GATHER_CHECK.CHECK_OK != mine.GatherCheck(false, UEMatter.GATHER_CHECK.CHECK_TEAM))
                        {
                            GatherParam.Reset();
                            GatherParam.midToGather = 0;
                            HintGatherCheckRet(UEMatter.GATHER_CHECK.CHECK_TEAM);
                            return;
                        }
                        else if (UEMatter.GATHER_CHECK.CHECK_OK != mine.GatherCheck(false, UEMatter.GATHER_CHECK.CHECK_TEAM_LEADER))
                        {
                            GatherParam.Reset();
                            GatherParam.midToGather = 0;
                            HintGatherCheckRet(UEMatter.GATHER_CHECK.CHECK_TEAM_LEADER);
                            return;
                        }
                        else if (UEMatter.GATHER_CHECK.CHECK_OK != mine.GatherCheck(false, UEMatter.GATHER_CHECK.CHECK_HOME_GIFT))
                        {
                            GatherParam.Reset();
                            GatherParam.midToGather = 0;
                            HintGatherCheckRet(UEMatter.GATHER_CHECK.CHECK_HOME_GIFT);
                            return;
                        }

                        GatherParam.midToGather = mine.MID;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each call replaces the cure counter with a new one whose period is the given time.
    /// </summary>
    public override void SetBeingCured(long idDoctor, uint time)
    {
        base.SetBeingCured(idDoctor, time);

        CureParam.cureCnt = new UECounter();
        CureParam.cureCnt.period = time;
    }

    public override void SetCuringDying(long idDying, uint time)
    {
        base.SetCuringDying(idDying, time);

        CureParam.cureCnt = new UECounter();
        CureParam.cureCnt.period = time;
    }

    /// <summary>
    /// The loaded prefab is copied and given a UETargetArrow. DontDestroyOnLoad keeps it across
    /// scene loads, so Release destroys it explicitly.
    /// </summary>
    void OnTargetArrowLoaded(string name, object arrow)
    {
        if (arrow != null)
        {
            GameObject arrowObj = (GameObject)UEMonoTools.Instantiate(arrow as UnityEngine.Object);
            mTargetArrow = arrowObj.AddComponent<UETargetArrow>();
            GameObject.DontDestroyOnLoad(arrowObj);
        }
    }

   void OnTargetSelectEffectLoaded(string name, object effect)
    {
        if (effect != null)
        {
            GameObject effectObj = (GameObject)UEMonoTools.Instantiate(effect as UnityEngine.Object);
            mTargetSelectEffect = effectObj.AddComponent<UETargetSelectEffect>();
            GameObject.DontDestroyOnLoad(effectObj);
        }
    }   

    /// <summary>
    /// Applies the show flag and position that SetNavMarkShow stored while the mark was still
    /// loading.
    /// </summary>
    void OnNavMarkLoaded(string name, object navMark)
    {
        if (navMark != null)
        {
            mNavMark = (GameObject)UEMonoTools.Instantiate(navMark as UnityEngine.Object);
            GameObject.DontDestroyOnLoad(mNavMark);
            mNavMark.SetActive(mIsShowNavMark);
            mNavMark.transform.position = mPosNavMark;
        }
    }

    /// <summary>
    /// Runs each tick once the arrow exists. With a live target, the arrow follows the "HH_shenti"
    /// model transform, or the object position if there is none. Without one, the arrow either
    /// keeps its select-none pose above the host's head or plays none. A changed id plays the enter
    /// animation (exit for 0) and is remembered. An unchanged id only updates the attacking flag.
    /// </summary>
    void UpdateTargetArrow(long targetId)
    {
        if (null != mTargetArrow)
        {
            UEObject obj = UEGlobal.GetObject(targetId, 0, false);
            if (null != obj)
            {
                BelraVex.UEActorEntity activeEntity = obj.GetActiveEntity(false);
                if (null != activeEntity)
                {
                    Transform bindPoint = activeEntity.GetModelTransform("HH_shenti");
                    if (null != bindPoint)
                    {
                        mTargetArrow.transform.position = bindPoint.position;
                        if (null != mTargetSelectEffect)
                        {
                            mTargetSelectEffect.transform.position = bindPoint.position;
                        }
                    }
                    else
                    {
                        mTargetArrow.transform.position = obj.GetPos();
                        if (null != mTargetSelectEffect)
                        {
                            mTargetSelectEffect.transform.position = obj.GetPos();
                        }
                    }

                    // The selection ring is hidden once its enter animation has finished.
                    if (null != mTargetSelectEffect && !mTargetSelectEffect.IsPlayingEnter())
                    {
                        mTargetSelectEffect.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (mTargetArrow.IsPlaySelectNone())
                {
                    BelraVex.UEActorEntity activeEntity = GetActiveEntity(false);
                    if (null != activeEntity)
                    {
                        Transform headpoint = activeEntity.GetModelTransform("HH_shenti");
                        BelraVex.UECamera camera = UEGlobal.GetCamera();
                        if (null != headpoint && null != camera && null != camera.CameraMain)
                        {
                            // Placed 1.5 units along the camera's up vector above the host's bind
                            // point.
                            mTargetArrow.transform.position = headpoint.position + camera.CameraMain.transform.up*1.5f;
                        }
                    }
                }
                else
                {
                    mTargetArrow.PlayNone();
                }
                
                return;
            }
            
            if (targetId != mTargetArrow.GetCurTargetID())
            {
                if (targetId > 0)
                {
                    mTargetArrow.PlayEnter();
                    if (null != mTargetSelectEffect)
                    {
                        mTargetSelectEffect.gameObject.SetActive(true);
                        mTargetSelectEffect.PlayEnter();
                    }
                }
                else
                {
                    mTargetArrow.PlayExit();
                }

                mTargetArrow.SetCurTargetID(targetId);
            }
            else
            {
                if (FSM.SkillVisual.IsCurSkillValid())
                {
                    mTargetArrow.SetHostAttackingFlag(true);
                }
                else
                {
                    mTargetArrow.SetHostAttackingFlag(false);
                }
            }
        }
    }

    /// <summary>
    /// Rules in order; the first one that applies decides. A duel opponent is always an enemy.
    /// Sanctuary on either side blocks. ARENA3V3 and BATTLE use camps, and CHAOS_WAR makes everyone
    /// hostile. League war splits players by league. Then come team, camp battle, the level-30
    /// floor, same league, free PvP and the PK mask. Example: level 40 with only WHITE set attacks
    /// a PKLevel 0 player, but is refused for a PKLevel 2 one with PK_LEVEL_RED.
    /// </summary>
    public bool IsEnemyElsePlayer(UEElsePlayer elseplayer,out REASON reason)
    {
        reason = REASON.NONE;
        if(null == elseplayer)
        {
            return false;
        }

        long friendId = elseplayer.CID;

        //相约1v1
        if (DuelInfo.DuelState == DUEL_INFO.DUEL_STATE.STATE_IN_DUEL && DuelInfo.DuelTarget == friendId)
        {
            // This check comes before the sanctuary checks, so a duel works even in a sanctuary.
            return true;
        }

        //和平模式
        if (InSanctuary)
        {
            reason = REASON.HOST_IN_SANCTUARY;
            return false;
        }

        if (elseplayer.InSanctuary)
        {
            reason = REASON.ELSE_IN_SANCTUARY;
            return false;
        }

        UEDungeon currDungeon = UEGlobal.GetDungeon();
        if(null != currDungeon)
        {
            if (currDungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3 || currDungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
            {
                if((this.EnemyCampMask & elseplayer.CampMask) > 0)
                {
                    return true;
                }
                else
                {
                    reason = REASON.NOT_ENEMY_CAMP;
                    return false;
                }
            }
            else if (currDungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
            {
                return true;
            }
        }

        // 联盟领地战
        if (IsInLeagueWarState() && elseplayer.IsInLeagueWarState())
        {
            // Players in the same nonzero league are protected even during league war; everyone
            // else in league war is an enemy.
            if ((GetLeagueID() > 0)
                && (elseplayer.GetLeagueID() > 0)
                && (GetLeagueID() == elseplayer.GetLeagueID()))
            {
                reason = REASON.NOT_ENEMY_CAMP;
                return false;
            }
            else
            {
                return true;
            }
        }

        sbyte pkmask = GetCurPKMask();

        // Teammates are protected unless the team PvP bit is set.
        if ((pkmask & UENetDef.PVP_MASK.PVPMASK_TEAM) == 0)
        {
            if (null != Team && Team.IsContainMember(elseplayer.CID))
            {
                reason = REASON.ELSE_TEAM_MATE;
                return false;
            }
        }

        // 据点战
        UECampBattleMan campBattleMan = UEGlobal.GetCampBattleMan();
        // On a camp-battle map the camp alone decides. A same-camp player is refused with reason
        // NONE.
        if (campBattleMan != null && campBattleMan.IsInCampBattleMap())
        {
            UECampBattleMan.CAMP_ENUM curCamp = UECampBattleMan.GetHostPlayerCamp();
            UECampBattleMan.CAMP_ENUM elseCamp = UECampBattleMan.GetElsePlayerCamp(elseplayer);

            if (curCamp != elseCamp)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Either player below level 30 blocks PvP outside the cases above.
        if (Level < 30)
        {
            reason = REASON.HOST_LOW_LEVEL;
            return false;
        }

        if (elseplayer.Level < 30)
        {
            reason = REASON.ELSE_LOW_LEVEL;
            return false;
        }

        if (GetLeagueID() > 0 && elseplayer.GetLeagueID() > 0 && GetLeagueID() == elseplayer.GetLeagueID())
        {
            reason = REASON.NOT_ENEMY_CAMP;
            return false;
        }

        //自由pk
        if (InFreePVP)
        {
            return true;
        }

        // A white-name player (PKLevel 0, not an invader) needs the WHITE bit. Invaders and
        // red-name players each need the RED bit.
        if ((pkmask & UENetDef.PVP_MASK.PVPMASK_WHITE) == 0 && elseplayer.PKLevel == 0 && !elseplayer.isInvader())
        {//白名开关
            reason = REASON.PK_LEVEL_WHITE;
            return false;
        }

        if (elseplayer.isInvader() && (pkmask & UENetDef.PVP_MASK.PVPMASK_RED) == 0)
        {
            reason = REASON.PK_LEVEL_INVADER;
            return false;
        }

        if ((pkmask & UENetDef.PVP_MASK.PVPMASK_RED) == 0 && elseplayer.PKLevel > 0)
        {//红名开关
            reason = REASON.PK_LEVEL_RED;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Bit set of PVP_MASK flags given by SetPkMask and read by IsEnemyElsePlayer.
    /// </summary>
    sbyte mPkMask;
    public sbyte GetCurPKMask()
    {
        return mPkMask;
    }

    public void SetPkMask(sbyte mask)
    {
        mPkMask = mask;
    }

    // weapon
    public uint GetWeaponID(bool includeChanged = false)
    {
        // The weapon equipped in the weapon slot. With includeChanged, a shape whose
        // transform_type is 0 and whose weapon_id > 0 supplies its own weapon instead.
        uint weapID = Equips[(int)(BODY_PART_TYPE.BODY_PART_WEAPON)];
        if (includeChanged && null != ChangedShapeConf && 0 == ChangedShapeConf.transform_type && ChangedShapeConf.weapon_id > 0)
        {
            weapID = ChangedShapeConf.weapon_id;
        }

        return weapID;
    }

    public enum CANDO_WORK
    {
        MOVETO,             // 移动到指定地点
        CASTSKILL,          // 施放技能
        USEITEM,            // 使用物品
        AUTOMOVE,           // 自动寻路
        MOUNT,              // 逐上坐骑
        GATHER,             // 采集
        HUG,				// 发起拥抱
        DUEL,               //相约1v1
    }

    /// <summary>
    /// Why IsEnemyElsePlayer refused a player. AttackableJudge maps some values to notices.
    /// </summary>
    public enum REASON
    {
        NONE,
        HOST_IN_SANCTUARY,
        ELSE_IN_SANCTUARY,
        HOST_LOW_LEVEL,
        ELSE_LOW_LEVEL,
        ELSE_TEAM_MATE,
        NOT_ENEMY_CAMP,
        PK_LEVEL_WHITE,
        PK_LEVEL_INVADER,
        PK_LEVEL_RED,
    }
    
    /// <summary>
    /// Checks in order: profession, gender, level, then gems. If GetDestEquip returns an item
    /// holding more gems than the new item has slots, the result is LESS_GEM_SLOT.
    /// </summary>
    public UEIvtrEquip.EQUIP_STATE CanUseEquipment(UEIvtrEquip item)
    {
        if (null == item)
        {
            return UEIvtrEquip.EQUIP_STATE.ERROR;
        }

        if (null == item)
        {
            return UEIvtrEquip.EQUIP_STATE.ERROR;
        }

        if (!item.CanEquippedToProf(this.Profession))
        {
            return UEIvtrEquip.EQUIP_STATE.PROF;
        }

        if(!item.CanEquippedToGender(this.Gender))
        {
            return UEIvtrEquip.EQUIP_STATE.GENDER;
        }

        if (Level < item.GetLevelRequirement())
        {
            return UEIvtrEquip.EQUIP_STATE.LEV;
        }

        //镶嵌宝石槽
        var destItem = UIUtility.GetDestEquip(item);
        if (null != destItem && destItem.GetNowGemNum() > item.GetSlotNum())
        {
            return UEIvtrEquip.EQUIP_STATE.LESS_GEM_SLOT;
        }

        return UEIvtrEquip.EQUIP_STATE.OK;
    }

    /// <summary>
    /// Marks which equipment slots need new skins. Bit i is set where the inventory's item id
    /// differs from Equips[i], with an empty slot as 0, and bits pending from before are kept.
    /// Example: slots 0 and 3 differ and the earlier mask was 0b10, giving 0b1011. The i &amp; 31
    /// keeps the shift inside 32 bits.
    /// </summary>
    public void UpdateEquipSkins(int effectLvl)
    {
        SetServerEffectLv(effectLvl);

        UEInventory ivtrEquip = UEGlobal.GetHostEquipment();
        if (null == ivtrEquip)
        {
            return;
        }

        uint ovrMask = mNewEquipMask;
        mNewEquipMask = 0;

        for (int i = 0; i < (int)APPENDIX.KABONE_NUM; ++i)
        {
            mNewEquips[i] = 0;

            UEIvtrItem item = ivtrEquip.GetItem(i);
            mNewEquips[i] = null != item ? item.Tid : 0;

            if (Equips[i] != mNewEquips[i])
            {
                mNewEquipMask |= 1U << (i & 31);
            }
        }

        mNewEquipMask |= ovrMask;

        BelraVex.UELogMan.LogMsg(
            string.Format("UpdateEquipSkins mask {0}", mNewEquipMask),
            BelraVex.LoggerFile.LF_DEFAULT);
    }

    // the host is on another line now: the HUD shows it
    public void OnPlayerChangeLine_Re()
    {
        // The main HUD is refreshed only if it is shown.
        DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        if (dlgMain != null && dlgMain.IsShow())
        {
            dlgMain.OnShow();
        }
    }

    /// <summary>
    /// A buff instance is identified by its id and end time together, so a refreshed buff with a
    /// new end time does not match.
    /// </summary>
    protected BuffInfo GetBuff(ushort buffid, int endtime)
    {
        for (int i = 0; i < mLstBuffInfo.Count; i++)
        {
            if (mLstBuffInfo[i].id == buffid && mLstBuffInfo[i].endTime == endtime)
            {
                return mLstBuffInfo[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Among CONTROL buffs, the highest priority wins, then the longer persistTime. On a full tie
    /// the earlier list entry stays.
    /// </summary>
    protected BuffInfo GetSpecialBuff()
    {
        BuffInfo buffInfo = null;
        for (int i = 0; i < mLstBuffInfo.Count; i++)
        {
            if (mLstBuffInfo[i].BuffType == BuffInfo.BUFF_TYPE.CONTROL)
            {
                if (buffInfo == null)
                {
                    buffInfo = mLstBuffInfo[i];
                    continue;
                }

                if (buffInfo.priority < mLstBuffInfo[i].priority)
                {
                    buffInfo = mLstBuffInfo[i];
                    continue;
                }

                if (buffInfo.priority == mLstBuffInfo[i].priority && buffInfo.persistTime < mLstBuffInfo[i].persistTime)
                {
                    buffInfo = mLstBuffInfo[i];
                    continue;
                }
            }
        }
        return buffInfo;
    }

    /// <summary>
    /// Replaces the buff list with the server's full snapshot. Timed buffs keep the counter of a
    /// matching instance or get a new running one of persistTime × 1000. IsNew is true when the id
    /// was absent before. New instances play the sender's attack visual. Instances missing from the
    /// snapshot lose theirs. Example: old (5, 100); new (5, 200), (7, 0) gives buff 5 IsNew false
    /// with a new counter and visual, and buff 7 IsNew true.
    /// </summary>
    public void SetBuff(UEGSS2CObjectBuffNotify cmd)
    {
        bool isOld = false;
        List<BuffInfo> temp = new List<BuffInfo>();
        bool isHarmfulBuff = false;
        bool isHelpfulBuff = false;
        for (int i = 0; i < cmd.count; i++)
        {
            UEGSS2CObjectBuffNotify.Buff_T net = cmd.buffList[i];
            BuffInfo info = new BuffInfo();
            info.id = net.buff;
            info.level = net.level;
            info.endTime = net.buffEndTime;
            info.persistTime = net.persistTime;
            info.sender = net.sender;

            if (info.endTime > 0)
            {
                BuffInfo buff = GetBuff(info.id, info.endTime);
                if (buff != null)
                {
                    info.buffCounter = buff.buffCounter;
                }
                else
                {
                    info.buffCounter = new UECounter();
                    info.buffCounter.period = (uint)(info.persistTime * 1000);
                    info.buffCounter.Reset(true);
                    info.buffCounter.pause = false;
                }
            }

            // isOld means the exact id and end-time pair already existed; newbuff only asks
            // whether the id existed.
            isOld = false;
            bool newbuff = true;
            for (int k = 0; k < mLstBuffInfo.Count; k++)
            {
                if (mLstBuffInfo[k].id == net.buff)
                {
                    newbuff = false;
                }
                if (mLstBuffInfo[k].id == net.buff && mLstBuffInfo[k].endTime == net.buffEndTime)
                {
                    isOld = true;
                    break;
                }
            }

            info.IsNew = newbuff;
            UEBuffLevelShowConfig buffshowconfig = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);
            SkillExpTypes.SKILL_BUFF buffcfg = UEBuff.GetBuffById(info.id);
            if (!isOld)
            {

                if (buffcfg != null)
                {
                    info.icon_id = buffcfg.icon;
                    info.BuffType = (BuffInfo.BUFF_TYPE)buffcfg.debuff;
                    info.Desc = UEBuff.GetBuffDesById(info.id);

                    string attName = buffcfg.GetAttName();
                    if (!string.IsNullOrEmpty(attName))
                    {
                        if (UENetDef.IsPlayerID(net.sender))
                        {
                            UEPlayer sender = UEGlobal.GetPlayerMan().GetPlayer(net.sender);
                            if (null != sender)
                            {
                                info.playedAttID = sender.PlayAtt(attName, this.GetActiveEntity());
                            }
                        }
                        else if (UENetDef.IsNPCID(net.sender))
                        {
                            UENPC sender = UEGlobal.GetNPC(net.sender);
                            if (null != sender)
                            {
                                info.playedAttID = sender.PlayAtt(attName, this.GetActiveEntity());
                            }
                        }
                    }
                }

            }
            else
            {
                if (buffcfg != null)
                {
                    info.icon_id = buffcfg.icon;
                    info.BuffType = (BuffInfo.BUFF_TYPE)buffcfg.debuff;
                    info.Desc = UEBuff.GetBuffDesById(info.id);
                }
            }

            UEHostUser hostUser = UEGlobal.GetHostUser();
            hostUser.HelpHintMan.OnHelpEvent((int)UEHelpHintMan.HELP_CONDITION.BUFF_ON, info.id, info.level);


            temp.Add(info);

            // The first buff that has level-show info turns on the element panel's button effect.
            // If no buff has it, the effect is switched off after the loop.
            if (!isHelpfulBuff)
            {
                BuffLevelShowInfo levelshowinfo = buffshowconfig.GetBuffBtnShowInfo(info.id);
                if (null != levelshowinfo)
                {
                    DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
                    if (null != dlg)
                    {
                        dlg.UpdateBtnEffectShow(true);
                    }
                    isHelpfulBuff = true;
                }
            }
        }

        DlgLeagueSkill leagueSkillDlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueSkill>();
        if (leagueSkillDlg != null && leagueSkillDlg.IsShow())
        {
            leagueSkillDlg.UpdateShow(true);
        }

        if (!isHarmfulBuff)
        {
            DlgElementPowerShow HPShow = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
            if (null != HPShow)
            {
                HPShow.UpdateShowData(0);
            }
        }

        if (!isHelpfulBuff)
        {
            DlgElementPowerShow HPShow = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
            if (null != HPShow)
            {
                HPShow.UpdateBtnEffectShow(false);
            }
        }

        // Old instances with no id and end-time match in the new snapshot have their attack action
        // removed.
        for (int i = 0; i < mLstBuffInfo.Count; i++)
        {
            BuffInfo info = mLstBuffInfo[i];
            bool find = true;
            for (int j = 0; j < temp.Count; j++)
            {
                if (info.id == temp[j].id && info.endTime == temp[j].endTime)
                {
                    find = false;
                    break;
                }
            }
            if (find)
            {
                BelraVex.BelraVexRoot.UEAttackActionMan.RemoveAttackAction(info.playedAttID);
            }
        }

        this.mLstBuffInfo = temp;

        UpdateShowControlBuff(mLstBuffInfo);


        DlgHostPlayerBuff dlgBuf = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
        if (dlgBuf != null)
        {
            dlgBuf.RefreshBuffUI();
        }
    }

    /// <summary>
    /// A leave notice while not in QTE is ignored. On enter: QTE screen effect, the class's enter
    /// skill cast, the QTE UI, and that skill id remembered so OnGSCmdStopSkill can bring the panel
    /// back. On leave, QTEMan.QuitQTE runs. The screen-effect reset and close are done by
    /// DoRealQuitQTE.
    /// </summary>
    public void OnCmdQteNotify(UEGSS2CPlayerQTENotify cmd)
    {
        if (!cmd.isEnter && !InQTEState)
        {
            return;
        }

        InQTEState = cmd.isEnter;
        BreakBossID = cmd.boss_id;

        if (InQTEState)
        {
            UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
            if (imageEffect != null)
            {
                imageEffect.SetQTEEffect(true);    
            }

            if (skillHandeler != null && mCharacterClassConf != null)
            {
                skillHandeler.CastSkill(mCharacterClassConf.qte_enter_skill_id);
            }

            if (QTEMan != null)
            {
                QTEMan.CreateUI();
                QTEMan.lastSendQTESkillId = mCharacterClassConf.qte_enter_skill_id;
            }
        }
        else
        {
            QTEMan.QuitQTE();
        }
    }

    public void DoRealQuitQTE()
    {
        UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
        if (imageEffect != null)
        {
            imageEffect.SetQTEEffect(false);
        }

        QTEMan.Close();
    }

    /// <summary>
    /// Money-gain bubbles get one fixed color; every other bubble type gets another.
    /// </summary>
    protected override Color GetBubbleTextColor(UEBubbleDecalList.BUBBLE_TYPE type)
    {
        if (type == UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_GAIN_MONEY)
        {
            return (new Color32(255, 195, 0, 255));
        }
        else
        {
            return (new Color32(237, 34, 34, 255));
        }

    }

    /// <summary>
    /// 导航到指定坐标
    /// </summary>
    /// <param name="destPos">目标坐标</param>
    /// <param name="instr">立即执行的指令</param>
    /// <param name="isClickMap">是否是点击地图导航</param>
    public bool NavToPos(Vector3 destPos, int destInstanceID = -1, UEHostInstr instr = null, bool checkInInstance = false, bool showNotify = true, bool isClickMap = false)
    {
        // With checkInInstance, navigation is refused, with an optional notice, inside a homeland
        // or any instance. A negative destination instance means the current one. Only when a path
        // is found does it store an instruction as FSM.AfterMoveInstr and start auto-move. When no
        // instruction is passed, a default one is created. The target position, destination and
        // click-map flag are always written onto the instruction.
        if (checkInInstance)
        {
            var homeMan = UEGlobal.GetHomelandMan();
            if (null != homeMan && homeMan.IsInHomeInstance())
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_CLICK_COORD_NOT_ALLOWED_IN_HOMELAND"), DlgTipMan.MessageType.ERROR, false);
                }                
                return false;
            }
            if (UEPlayerUtil.IsHostInInstance())
            {
                if (showNotify)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CHAT_CLICK_COORD_NOT_ALLOWED_IN_INSTANCE"), DlgTipMan.MessageType.ERROR, false);
                }                
                return false;
            }
        }

        if (null == PlayerMan)
        {
            return false;
        }

        int curInstanceID = PlayerMan.masterWorld.InstanceID;
        if (destInstanceID < 0)
        {
            destInstanceID = curInstanceID;
        }
        if (null != UEGlobal.GetAutoMoveAgent() &&
            UEGlobal.GetAutoMoveAgent().FindPathToPos(
            curInstanceID,
            UEGlobal.GetHostPlayer().GetPos(),
            destInstanceID,
            destPos,
            showNotify))
        {
            if (null == instr)
            {
                instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_UNKNOWN, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
            }

            instr.targetPos = destPos;
            instr.destInstanceID = destInstanceID;
            instr.isClickMap = isClickMap;
            FSM.AfterMoveInstr = instr;
            UEGlobal.GetHostPlayer().FSM.OnEvent(EVENT_ID.EVENT_HP_AUTOMOVE);

            return true;
        }

        return false;
    }

    /// <summary>
    /// The debug option shows the FSM state name over the head. The robot icon is added once while
    /// the robot runs and deleted when it stops.
    /// </summary>
    protected override void TickPateText()
    {
        base.TickPateText();

        if (HeadDlgMan != null && UEGlobal.GetConfig().DebugSet.showState)
        {
            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.State, FSM.curState.idState.ToString());
        }

        UERobot robot = UEGlobal.GetRobot();
        if (null != robot && robot.IsRunning())
        {
            if (null == mRobotSp)
            {
                mRobotSp = AddHeadSP("map_autofight_ico", false);
            }            
        }
        else
        {
            if (null != mRobotSp)
            {
                DeleteHeadSp(mRobotSp);
                mRobotSp = null;
            }
        }
    }

    /// <summary>
    /// First match wins: self color in ARENA3V3, camp-based colors in BATTLE, the fixed color in
    /// CHAOS_WAR, duel state, camp-battle camp color, PK level above 0, invader, and finally self
    /// color.
    /// </summary>
    public override Color32 GetNameColor()
    {
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null)
            {
                return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_SELF);
            }
        }

        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            if ((this.CampMask & 32) != 0)
            {
                return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_READ);
            } 
            else  if ((this.CampMask & 16) != 1)
            {
                return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_BLUE);
            }
        }

        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_READ);
        }

        if ((this.States & (ulong)ObjectState.STATE_PVP_DUEL) != 0)
        {
            return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_READ);
        }

        UECampBattleMan campbattlemgr = UEGlobal.GetCampBattleMan();
        if (campbattlemgr != null && campbattlemgr.IsInCampBattleMap())
        {
            return UECampBattleMan.GetCampColor(UECampBattleMan.GetHostPlayerCamp());
        }

        if (this.PKLevel > 0)
        {
            return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_EVIL);
        }

        if (this.isInvader())
        {
            return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_INVADER);
        }

        return UEUtility.GetObjectNameColor((int)UEObjectDef.PLAYER_COLOR_TYPE.COLOR_SELF);
    }

    protected override void UpdatePateName()
    {
        // Recolors the name only while the head display is active in the hierarchy.
        base.UpdatePateName();

        if (null != HeadDlgMan && HeadDlgMan.gameObject.activeInHierarchy)
        {
            HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
        }
    }

    /// <summary>
    /// The config must exist and idx must be 0 to 4. Leaving prepare-fighting comes before the FSM
    /// switches to path move, and the sample index restarts at 0.
    /// </summary>
    public bool StartPathMove(uint tid, int idx)
    {
        PATH_MOVE_CONFIG confPathMove = UEDataUtil.GetPathMoveConfig(tid);
        if (null == confPathMove ||
            idx < 0 || idx >= 5)
        {
            return false;
        }

        LeavePrepareFighting();


        FSM.GetEventParam().Pathmove.tidConf = tid;
        FSM.GetEventParam().Pathmove.idxChk = idx;
        FSM.OnEvent(EVENT_ID.EVENT_PATHMOVE);

        PathMoveSampleIndex = 0;

        return true;
    }

    /// <summary>
    /// The checkpoint's map must be the current world instance, and its bezier must be marked as a
    /// path-move curve. Only after the walker binds it is the path-move id and index recorded.
    /// </summary>
    public bool BindBezier(uint tid, int idx)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (null == world)
        {
            return false;
        }

        PATH_MOVE_CONFIG confPathMove = UEDataUtil.GetPathMoveConfig(tid);
        if (null == confPathMove ||
            idx < 0 || idx >= 5 ||
            confPathMove.check_points[idx].mapid != world.InstanceID)
        {
            return false;
        }

        BelraVex.UEScnDataBezier pathBezier = world.GetScnData(BelraVex.ScnDataType.SDT_BEZIER, confPathMove.check_points[idx].path_id) as BelraVex.UEScnDataBezier;
        if (null == pathBezier || false == pathBezier.PathMoveCurve)
        {
            return false;
        }

        if (false == PathMoveWalker.BindBezier(pathBezier))
        {
            return false;
        }

        SetPathMove(tid, idx);
        return true;
    }

    /// <summary>
    /// Resynchronizes a path move to the server's elapsed time. It rebinds and restarts the walker
    /// and fast-forwards it by time, kept below TotalTime. The sample index becomes the first
    /// sample whose time is at or after the walker time. Example: samples at 0.5, 1.0 and 1.5 s
    /// with 1200 ms gives index 2. A time past every sample leaves the index at 0.
    /// </summary>
    public void CorrectPathMove(uint tid, int idx, int time)
    {
        if (false == BindBezier(tid, idx))
        {
            return;
        }

        PATH_MOVE_CONFIG confPathMove = UEDataUtil.GetPathMoveConfig(tid);
        if (null == confPathMove ||
            idx < 0 || idx >= 5)
        {
            return;
        }

        UEWorld world = UEGlobal.GetCurWorld();

        BelraVex.UEScnDataBezier pathBezier = null != world ? world.GetScnData(BelraVex.ScnDataType.SDT_BEZIER, confPathMove.check_points[idx].path_id) as BelraVex.UEScnDataBezier : null;
        if (null == pathBezier)
        {
            return;
        }

        PathMoveSampleIndex = 0;
        PathMoveWalker.StartWalk(false, true);

        if (PathMoveWalker.TotalTime < time)
        {
            time = (int)PathMoveWalker.TotalTime - 1;
        }

        PathMoveWalker.Tick((uint)time);

        for (int j = 0; j < pathBezier.LstPathMoveSamples.Count; j++)
        {
            float smpTime = pathBezier.LstPathMoveSamples[j].Time;

            float sec = 0.001f * PathMoveWalker.TimeCnt;

            // The 0.00001 margin lets a walker time equal to a sample time match that sample.
            if (sec <= smpTime + 0.00001f)
            {
                PathMoveSampleIndex = j;
                return;
            }
        }
    }

    /// <summary>
    /// Reports path-move checkpoints to the server. Without end, it reports at most one sample per
    /// call: once the walker passes the current sample's time, that index is sent and the index
    /// moves on. Example: index 1 at 1.0 s with the walker at 1.05 s sends 1, and the index becomes
    /// 2. With end, every sample from the current one to the last is sent, then the index resets to
    /// 0.
    /// </summary>
    public void CheckPathMove(uint deltime,bool end)
    {
        PATH_MOVE_CONFIG confPathMove = UEDataUtil.GetPathMoveConfig(PathMoveTID);
        if (null == confPathMove)
        {
            return;
        }

        UEWorld world = UEGlobal.GetCurWorld();

        BelraVex.UEScnDataBezier pathBezier = null != world ? world.GetScnData(BelraVex.ScnDataType.SDT_BEZIER, confPathMove.check_points[PathMoveIndex].path_id) as BelraVex.UEScnDataBezier : null;
        if (null == pathBezier)
        {
            return;
        }

        if (end)
        {
            if (PathMoveSampleIndex == pathBezier.LstPathMoveSamples.Count - 1)
            {
                UEC2SCmd.CmdPathMoveCheckPoint(PathMoveSampleIndex);
                PathMoveSampleIndex = 0;
            }
            else
            {
                for (int i = PathMoveSampleIndex; i < pathBezier.LstPathMoveSamples.Count; i++)
                {
                    UEC2SCmd.CmdPathMoveCheckPoint(i);
                }
                PathMoveSampleIndex = 0;
            }
            
        }
        else
        {
            if (PathMoveSampleIndex >= 0 && PathMoveSampleIndex < pathBezier.LstPathMoveSamples.Count)
            {
                float smpTime = pathBezier.LstPathMoveSamples[PathMoveSampleIndex].Time;
                float sec = 0.001f * PathMoveWalker.TimeCnt;
                if (sec > smpTime && PathMoveSampleIndex <= pathBezier.LstPathMoveSamples.Count - 1)
                {
                    PathMoveSampleIndex++;
                    UEC2SCmd.CmdPathMoveCheckPoint(PathMoveSampleIndex-1);
                }
            }
        }
    }

    public void SimpleRelive()
    {
        // Only the OK button sends the resurrect request.
        DlgMsgBox.DelegateMsgBox callback = delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
        {
            if (DlgMsgBox.MB_BUTTON.OK == whichBtn)
            {
                UEC2SCmd.UEGSC2SRessurect(1);
            }
        };

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("RELIVE_CONTENT"), UEGlobal.GetString("RELIVE"), callback, null, null, null);
    }

    /// <summary>
    /// Losing the shape empties the changed shortcut set. A shape that replaces the skill bar fills
    /// slots 0 to 5 from its skill macro set. A shape that does not replace the bar leaves the
    /// changed set unchanged.
    /// </summary>
    public override void ChangeShape(uint tid)
    {
        base.ChangeShape(tid);

        if (null == ChangedShapeConf)
        {
            UEShortcutSet shortcutSet = UEShortcutMan.Get().GetChangedSCSet();
            if (null != shortcutSet)
            {
                shortcutSet.RemoveAllShortcuts();
            }
        }
        else
        {
            if (ChangedShapeConf.is_replace_shortcut_bar > 0)
            {
                UESkillShortcutConfig skillShortcutConfig = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut);
                if (null != skillShortcutConfig)
                {
                    SkillShortcutSet shortcutSet = skillShortcutConfig.GetShortcutsetByID((int)ChangedShapeConf.addon_skill_macro);
                    if (null != shortcutSet)
                    {
                        for (int i = 0; i < 6; ++i)
                        {
                            UEShortcutMan.Get().CreateChangedSkillShortcut(i, shortcutSet);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if already preparing. Otherwise it starts the prepare counter, pauses the
    /// out-of-fight counter, tells the FSM, and plays fighting music except inside an instance.
    /// </summary>
    public void EnterPrepareFighting()
    {
        if (PrepareFighting)
        {
            return;
        }

        PrepareFighting = true;
        CntOutOfFighting.pause = true;
        CntPrepareFighting.pause = false;
        FSM.OnFighingStateChanged();

        bool forbidSoundMusic = UEPlayerUtil.IsHostInInstance();
        if (!forbidSoundMusic &&
            null != UEGlobal.GetGame().MusicMan)
        {
            UEGlobal.GetGame().MusicMan.PlayMusic(MUSIC_DEF.FIGHTING);
        }
    }

    /// <summary>
    /// Refused while the current help step has its skill panel unfolded. Otherwise both counters
    /// are reset and paused, the FSM is told, and the fighting music stops except inside an
    /// instance.
    /// </summary>
    public void LeavePrepareFighting()
    {
        if (null != UEGlobal.GetHelpMan() &&
            null != UEGlobal.GetHelpMan().GetCurHelpInfo() &&
            null != UEGlobal.GetHelpMan())
        {
            var unfold = UEGlobal.GetHelpMan().GetCurHelpInfo().SkillUnFold;

            if (unfold)
            {
                return;
            }
        }

        PrepareFighting = false;
        CntPrepareFighting.pause = true;
        CntPrepareFighting.Reset(false);
        CntOutOfFighting.pause = true;
        CntOutOfFighting.Reset(false);
        FSM.OnFighingStateChanged();

        bool forbidSoundMusic = UEPlayerUtil.IsHostInInstance();
        if (!forbidSoundMusic &&
            null != UEGlobal.GetGame().MusicMan)
        {
            UEGlobal.GetGame().MusicMan.StopMusic(MUSIC_DEF.FIGHTING);
        }
    }

    void UpdateHostFighting(uint deltime)
    {
        // Because of ||, CntOutOfFighting only advances on ticks where
        // CntPrepareFighting.IncCounter returns false. Either one filling ends prepare-fighting
        // when the host is not Fighting.
        if (CntPrepareFighting.IncCounter(deltime) || CntOutOfFighting.IncCounter(deltime))
        {
            if (!Fighting && PrepareFighting)
            {
                LeavePrepareFighting();
            }
        }

        // Called every tick while Fighting; after the first call EnterPrepareFighting returns at
        // once.
        if (Fighting)
        {
            EnterPrepareFighting();
        }
    }

    /// <summary>
    /// Does nothing until the effect has loaded. Hiding also resets its position and rotation.
    /// Showing places it at pos, facing along the wall normal.
    /// </summary>
    public void PlayMeetWallEffect(bool play, Vector3 pos, Vector3 normal)
    {
        if (mMeetWallEffect == null || !mMeetWallEffect.IsLoaded())
        {
            return;
        }

        if (!play && mMeetWallEffect.Visible)
        {
            mMeetWallEffect.Visible = false;
            mMeetWallEffect.Position = Vector3.zero;
            mMeetWallEffect.Rotation = Quaternion.identity;
            return;
        }

        if (play)
        {
            if (!mMeetWallEffect.Visible)
            {
                mMeetWallEffect.Visible = true;
            }

            mMeetWallEffect.Position = pos;
            mMeetWallEffect.Rotation = Quaternion.LookRotation(normal);
        }
    }

    /// <summary>
    /// QTE is always exited. On a real instance change, the host is cleaned up for the new map:
    /// prepare-fighting ends if the main HUD is shown and the host is not Fighting, the transport
    /// lock clears, the host is hidden, bindings and a shared mount are dropped, furniture use
    /// ends, and the selection, notice arrows and skills stop. Clearing isPlayedEnterWorldEffect
    /// lets the arrival effect play again.
    /// </summary>
    public void OnJumpToInst(bool instchanged)
    {
        if (InQTEState)
        {
            DoRealQuitQTE();
            InQTEState = false;
        }

        if (instchanged)
        {
            if (PrepareFighting && !Fighting)
            {
                DlgMain dlgMain = UEGlobal.GetUIMan().GetDialog<DlgMain>();
                if (null != dlgMain && dlgMain.IsShow())
                {
                    LeavePrepareFighting();
                }
            }

            SetTransporting(false);
            Visible = false;

            if (BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
            {
                BindBuddy(0);
            }

            if (isRidingMultiMountWithOther())
            {
                MountPet(0);
                MountPetForTaker(false, false);
            }

            if (furnitureInteract.isInFurnitureInteraction())
            {
                EndFurnitureInteraction();
            }

            UNSelectTarget();

            if (noticeArrowMan != null)
            {
                noticeArrowMan.Release();
            }

            FSM.SkillVisual.StopSkill(true);
            FSM.SkillVisual.StopSkillMove();

            if (FSM.GetCurStateAs_Enchant() != null)
            {
                FSM.CurCastSkill = 0;
                FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
            }


            UEGlobal.GetGameRun().PostMessage(302, 0, 1);
            isPlayedEnterWorldEffect = false;
        }
    }

    /// <summary>
    /// Sets up the UI on arrival: the PvP arena start dialog, a duel reset, and the 3v3 start
    /// dialog while arriving from the central server. The online type is reset only after that
    /// check reads it. After leaving an instance whose last template was ARENA3V3, the
    /// offline-arena dialog opens for hosts at or above the configured level. The death effect, the
    /// arrival effect and the scene banner follow.
    /// </summary>
    public void OnEnterWorld()
    {
        if (UEPlayerUtil.IsHostInInstance() && null != UEGlobal.GetDungeon() && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.PVP)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgArenaStart>(false);
        }

        DuelInfo.Reset();

        bool needClose = false;
        UEDungeon dungeon = UEGlobal.GetDungeon();
        if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3 && UEGlobal.GetGame() != null && UEGlobal.GetGame().PlayerOnlineType == UEGame.ONLINE_TYPE.CS_TO_CENTRALCS)
        {
            needClose = true;
        }

        if (needClose)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Start>(false);
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgArena3V3Start>();
        }

        UEGlobal.GetGame().PlayerOnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;

        // 竞技场离线
        if (false == UEPlayerUtil.IsHostInInstance())
        {
            // LastTemplID tells which dungeon was just left.
            UEDungeon currDungeon = UEGlobal.GetDungeon();
            if (null != currDungeon)
            {
                DYNAMIC_INSTANCE_CONFIG instConf = UEDataUtil.GetDungeonConfig(currDungeon.LastTemplID);
                UEClientSpecialConf clientConf = UEGlobal.GetClientSpecialConf();

                if (null != instConf && null != clientConf && instConf.type == (uint)UEDungeon.DUNGEON_TYPE.ARENA3V3 && Level >= clientConf.OpenArenaOffLinelevel)
                {
                    UEGlobal.GetUIMan().OpenDialog<DlgArenaOffLine>(false);
                }
            }
        }

        UEImageEffect imageEffect = UEGlobal.GetCurImageEffect();
        if (imageEffect != null && IsDead())
        {
            imageEffect.SetDeadEffect(true, 0);
        }

        if (!isPlayedEnterWorldEffect)
        {
            PlayEnterWorldEffect();
        }

        // The scene's opening banner, unless the instance has none.
        UEWorld world = UEGlobal.GetCurWorld();
        // The banner is skipped when the instance has none.
        if (world != null && world.InstInfo != null && !world.InstInfo.NoSceneOpen)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgSceneOpen>();
        }
    }

    /// <summary>
    /// Plays only once the actor is loaded. If the actor is not ready, the flag stays false so
    /// OnPlayerModelLoaded or OnEnterWorld can try again. The model fades in over 2000 ms.
    /// </summary>
    void PlayEnterWorldEffect()
    {
        BelraVex.UEActorEntity actor = GetActiveEntity(false);
        if(actor != null && actor.IsLoaded())
        {            
            BelraVex.EffectParam effParam = new BelraVex.EffectParam();
            effParam.Name = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_DaoDa01";
            effParam.BindPoint = "default";
            effParam.FollowBindPoint = true;
            effParam.CanRelease = true;
            UEGlobal.AddEntityEffect(actor, effParam);

            actor.Fade(2000, true);

            UpdateShowEntity();
            isPlayedEnterWorldEffect = true;
        }
    }

    /// <summary>
    /// Places the arrow 1.5 units above the host's bind point along the camera's up vector, then
    /// plays the select-none animation. Without a loaded arrow it does nothing.
    /// </summary>
    public void PlaySelectNoneAni()
    {
        if (null != mTargetArrow)
        {
            BelraVex.UEActorEntity activeEntity = GetActiveEntity(false);
            if (null != activeEntity)
            {
                Transform headpoint = activeEntity.GetModelTransform("HH_shenti");
                BelraVex.UECamera camera = UEGlobal.GetCamera();
                if (null != headpoint && null != camera && null != camera.CameraMain)
                {
                    mTargetArrow.transform.position = headpoint.position + camera.CameraMain.transform.up * 1.5f;
                }
            }
            mTargetArrow.PlaySelectNone();
        }
    }

    public bool IsAutoMoving()
    {
        if (FSM == null)
        {
            return false;
        }

        // Auto-moving means the move state plus an active auto-move. IsAutoTracing requires an
        // active trace move instead.
        if (FSM.GetCurStateAs_Move() != null && FSM.AutoMove != null && FSM.AutoMove.Moving)
        {
            return true;
        }

        return false;
    }

    public bool IsAutoTracing()
    {
        if (FSM == null)
        {
            return false;
        }

        if (FSM.GetCurStateAs_Move() != null && FSM.TraceMove.Tracing)
        {
            return true;
        }

        return false;
    }

    public bool IsTracingMine()
    {
        if (FSM == null)
        {
            return false;
        }

        if (FSM.GetCurStateAs_Move() != null && FSM.TraceMove.Tracing && FSM.AfterMoveInstr.instrType == UEHostInstr.INSTR_TYPE.INSTR_MINE)
        {
            return true;
        }
        return false;
    }

    public bool IsUsingShapedSkill()
    {
        // True only when the current shape replaces the skill bar. OnMsgCastSkill then uses the
        // changed shortcut set.
        if (null != ChangedShapeConf &&
            ChangedShapeConf.is_replace_shortcut_bar > 0)
        {
            return true;
        }

        return false;
    }

    public byte GetCurEmotionSet()
    {
        return 0;
    }

    public void SetNavMarkShow(bool isTrue, Vector3 pos)
    {
        // The state is stored even before the mark has loaded, so OnNavMarkLoaded can apply it.
        mIsShowNavMark = isTrue;
        mPosNavMark = pos;
        if (null != mNavMark)
        {
            mNavMark.SetActive(mIsShowNavMark);
            mNavMark.transform.position = mPosNavMark;
        }
    }

    /// <summary>
    /// Once shown, the mark is hidden on the first tick where the host is not auto-moving, or is
    /// auto-moving toward a follow-up instruction other than INSTR_WAIT.
    /// </summary>
    void UpdateNavMark()
    {
        if (!mIsShowNavMark)
        {
            return;
        }

        bool hide = false;
        if (IsAutoMoving())
        {
            if (FSM != null && FSM.AfterMoveInstr != null && FSM.AfterMoveInstr.instrType != UEHostInstr.INSTR_TYPE.INSTR_WAIT)
            {
                hide = true;
            }
        }
        else
        {
            hide = true;
        }

        if (hide)
        {
            SetNavMarkShow(false, Vector3.zero);
        }
    }

    public override void StartHug(long hug, long hugged)
    {
        base.StartHug(hug, hugged);

        // If the host started the hug, it is moved to stand unless already standing. If the host
        // is the one hugged, the FSM gets the hugged event.
        if (hug == this.CID)
        {
            if (FSM != null && FSM.GetCurStateAs_Stand() == null)
            {
                FSM.OnEvent(EVENT_ID.EVENT_STAND);
            }
        }
        else
        {
            if (FSM != null)
            {
                FSM.OnEvent(EVENT_ID.EVENT_HUGGED);
            }
        }
    }

    public override void StopHug()
    {
        base.StopHug();

        if (FSM != null)
        {
            FSM.OnEvent(EVENT_ID.EVENT_STAND);
        }
    }

    /// <summary>
    /// A home camera always hides the host. The game camera hides it when the camera is closer than
    /// offset 1 or pitched below -60 degrees. Visible is written only when it changes.
    /// </summary>
    void UpdateHostHideByCam()
    {
        bool shouldHide = false;
        UEHomeCamCtrl homeCam = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsHome() : null;
        if (null != homeCam)
        {
            shouldHide = true;
            if ((!shouldHide) != this.Visible)
            {
                this.Visible = !shouldHide;
            }
        }
        else
        {
            UEGameCamCtrl gameCamCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null;
            if (null != gameCamCtrl)
            {
                shouldHide = gameCamCtrl.CurOffset < 1.0f || gameCamCtrl.CurPitchDeg < -60.0f;
            }
            if ((!shouldHide) != this.Visible)
            {
                this.Visible = !shouldHide;
            }
        }
    }

    public void ResetSanctuary()
    {
        InSanctuary = false;
    }

    /// <summary>
    /// Every call restarts the 5000 ms counter, so a new transport gets a fresh window before Tick
    /// clears the flag.
    /// </summary>
    public void SetTransporting(bool isTransporting)
    {
        transportingCnt.Reset(false);
        IsTransporting = isTransporting;
    }
    /// <summary>
    /// Dead (with an optional notice), in QTE, or on a path move blocks casting. Only the dead case
    /// shows a message.
    /// </summary>
    public  bool CheckCanCastSkill(bool notify=true)
    {
        if (IsDead())
        {
            if (notify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ATTACK_ERR_YOU_DEAD"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }               

        if (InQTEState)
        {
            return false;
        }

        if (PathMoveTID > 0)
        {
            return false;
        }

        return true; 
    }

    /// <summary>
    /// Line ids ≤ 0 are rejected. Fighting and the wedding parade block the switch, with optional
    /// notices. The current line returns true without relogging. Any other line triggers a relogin
    /// to it.
    /// </summary>
    public bool ChangeLine(int lineID, bool showNotify = true)
    {
        if (lineID <= 0)
        {
            return false;
        }

        if (this.Fighting) //战斗状态不可以切线
        {
            if(showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("FIGHTING_NOT_CHANGE_LINE"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        if (this.FSM != null && this.FSM.curState != null && this.FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE) //婚礼中不可以切线
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_NOT_CHANGE_LINE"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        if (UEGlobal.GetServerListMan() != null && UEGlobal.GetServerListMan().CurLineID == lineID)
        {
            return true;
        }

        UEC2SDlv.ReLogin(CID, lineID);     
        return true;
    }

    public void SetMaxEffectLv(int maxEffectLv)
    {
        MaxEffectLvl = maxEffectLv;

        // A new top effect level above the active one queues a flash action.
        if(IsHostPlayer() && MaxActiveEffectLvl < MaxEffectLvl)
        {
            if (UEGlobal.GetQuickActionMan() != null)
                UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.ACTIVE_FLASH, MaxEffectLvl);
        }
    }

    public void SetMaxActiveEffectLv(int maxActiveEffectLv)
    {
        MaxActiveEffectLvl = maxActiveEffectLv;
    }

    /// <summary>
    /// Turns team-dungeon errors into notices and team chat. The same error is throttled to once
    /// per 10 s, while a different one shows at once. The OPEN_PLAYER_LIMIT text goes only to the
    /// team leader, but still restarts the throttle. Unknown errors set ret to false, so they
    /// neither show anything nor restart the throttle.
    /// </summary>
    public void HandleTeamDungeonError(GNET.NET_ERROR error,long roleid,int param1,int param2)
    {
        if (mCntTeamDungeonNotify.IsFull() || mCurNotifyError != error)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host == null)
            {
                return;
            }

            bool ret = true;
            string text = null;

            switch (error)
            {
                case GNET.NET_ERROR.ERR_INSTANCE_TEAM_ONLY:
                case GNET.NET_ERROR.ERR_INSTANCE_CREATE_FAILED:
                case GNET.NET_ERROR.ERR_INSTANCE_OPEN_BY_LEADER:
                    UEGlobal.NotifyNetError(error);
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_OPEN_PLAYER_LIMIT:
                    if (host.Team!=null && host.Team.GetLeaderId() == host.CID)
                    {
                        text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_NUMBER_LIMIT"), param1);
                        UEGlobal.ShowNotify(text, DlgTipMan.MessageType.ERROR, false);
                        UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_OPEN_PLAYER_TOGETHER:
                    UEGlobal.NotifyNetError(error);
                    UEGlobal.AddChatMessage(UEGlobal.GetNetErrorMsg(error), UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_OPEN_AROUND_PLAYER_LIMIT:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_NOT_AROUND"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if(roleid == host.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_NOT_AROUND"), DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_NO_ENOUGH_VITAL:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_VITAL_LOW"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if(roleid == host.CID)
                    {
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK,
                                UEGlobal.GetString("DUNGEON_SELF_VITAL_LOW"),
                                string.Empty,
                                delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
                                {
                                    if (witchbth == DlgMsgBox.MB_BUTTON.OK)
                                        UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>();
                                },
                                null,
                                null,
                                null);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_PERSON_LEVEL_LIMIT:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_LEVEL_LIMIT"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if (roleid == host.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_LEVEL_LIMIT"), DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_DAY:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_DAY_TIMES_LIMIT"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if (roleid == host.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_DAY_TIMES_LIMIT"), DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_PERSON_ENTER_TIME_LIMIT_WEEK:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_WEEK_TIMES_LIMIT"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if (roleid == host.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_WEEK_TIMES_LIMIT"), DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_PERSON_STATUS_LIMIT:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_STATUS"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if (roleid == host.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_STATUS"), DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_PRE_INST:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_PRE_INST_LIMIT"), UEGlobal.GetPlayerName(roleid));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if (roleid == host.CID)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_SELF_PRE_INST_LIMIT"), DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                case GNET.NET_ERROR.ERR_INSTANCE_PERSON_ITEM_LIMIT:
                    text = string.Format(UEGlobal.GetString("DUNGEON_MEMBER_ITEM_LACK"), UEGlobal.GetPlayerName(roleid), UEDataUtil.GetItemName((uint)param1));
                    UEGlobal.AddChatMessage(text, UENetDef.ChatChannel.TEAM, -1, null, 0, 0, null, -1, 0);

                    if (roleid == host.CID)
                    {
                        text = string.Format(UEGlobal.GetString("DUNGEON_SELF_ITEM_LACK"), param2, UEDataUtil.GetItemName((uint)param1));
                        UEGlobal.ShowNotify(text, DlgTipMan.MessageType.ERROR, false);
                    }
                    break;
                default:
                    ret = false;
                    break;
            }

            if (ret)
            {
                mCntTeamDungeonNotify.Reset(false);
                mCurNotifyError = error;
            }
        }
    }

    // invisible
    public void SetInvisibleTarget(long cid)
    {
        // Each call restarts the 5-second retry window that Tick uses.
        invisibleTargetRecord = cid;
        invisibleTargetRecordCnt.Reset(false);
    }

    /// <summary>
    /// Restarts the 5-second window after which Tick forgets the attacker.
    /// </summary>
    public void SetLatestAttacker(long cid)
    {
        latestAttacker = cid;
        latestAttackerCnt.Reset(false);
    }

    /// <summary>
    /// Stage 0 is never boosted. Stages from 1 to the last table index apply when the level is
    /// within the stage's min and max, inclusive. Example: stage 2 with a 30 to 50 range boosts a
    /// level-50 host but not a level-51 one.
    /// </summary>
    public bool IsInExpSpeedUp()
    {
        if (ServerStage == 0)
            return false;
        var serverConf = UEDataUtil.GetServerProgressConfig();
        if (serverConf == null)
            return false;

        if (ServerStage > 0 && ServerStage < serverConf.progress.Length &&
            Level >= serverConf.progress[ServerStage].exp_bonus_level_min &&
            Level <= serverConf.progress[ServerStage].exp_bonus_level_max)
        {
            return true;
        }

        return false;
    }

    protected override void OnPlayerLeagueCasteChanged()
    {
        base.OnPlayerLeagueCasteChanged();

        DlgLeagueSkill leagueSkillDlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueSkill>();
        // The league skill dialog is refreshed whenever the host's league caste changes.
        if (leagueSkillDlg != null)
            leagueSkillDlg.UpdateShow(true);
    }

    /// <summary>
    /// Traces down from 1 unit above the current position and snaps the feet to the hit height
    /// minus half the box height. If the trace misses, the host stays 1 unit higher than before.
    /// </summary>
    public void ResetPos()
    {
        if (null != this.PlayerAABB)
        {
            Vector3 pos = this.GetPos();
            pos.y += 1.0f;

            Vector3 hit = pos;
            Vector3 normal = Vector3.up;
            if (UECollision.VertAABBTrace(pos, this.PlayerAABB.Extents, ref hit, ref normal))
            {
                pos.y = hit.y - this.PlayerAABB.Extents.y;
            }

            SetPos(pos);
        }
    }

    public void RecordPlayerLevel()
    {
        // Stores the current level as PlayerLevelBeginDungeon.
        this.PlayerLevelBeginDungeon = this.Level;
    }
}
