/*
 * Keeps the per-platform matchmaking state shared by the team, arena, battle, chaos-war and
 * blood-arena managers. Each instance id has one RegisterInfo in RegisterInfoList, which moves
 * from Registered to MatchOk and then Ready or AllReady as server notifications arrive. Do*
 * methods send requests tagged with the platform type given to the constructor, and *Re methods
 * apply the replies, with DungeonCancel as the single path that removes or demotes entries and
 * reselects MatchOkInfo. Tick expires unanswered match invites and shows queued kill records
 * through DlgChaosBattleKill at a fixed period.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GNET.Common;
using GNET.Rpcdata;
using UEDef;
using UEGS;
using System;
/// <summary>
/// 组队匹配基类
/// </summary>
public class UETeamPlatformBaseMan
{
    /// <summary>
    /// Client-side category stored on each entry; the base never sets it, so subclasses must assign
    /// it.
    /// </summary>
    public enum ClientPlatformType
    {
        TEAM_INSTANCE,
        ACTIVITY_INSTANCE,
        RANDOM_INSTANCE,
        ARENA_INSTANCE,
        Battle_INSTANCE,
        CHAORS_WAR_INSTANCE,
        BLOOD_INSTANCE
    }
    /// <summary>
    /// Explicit values travel with every register, cancel and enter request sent by this class.
    /// </summary>
    public enum PlatformType
    {
        TEAM_INSTANCE=0,
        ARENA_INSTANCE=1,
        BATTLE_INSTANCE=2,
        CHAORS_WAR_INSTANCE=3,
        BLOOD_INSTANCE=4
    }
    public enum TeamPlatform_STATE
    {
        UnRegister,      //没有注册
        Registered,      //正在注册
        MatchOk,         //匹配成功 未准备
        Ready,           //匹配成功 已准备
        AllReady         //匹配成功 全部准备
    }
    /// <summary>
    /// State of one registration; instanceId is the lookup key, and the helpers keep at most one
    /// entry per id.
    /// </summary>
    public class RegisterInfo
    {
        public uint instanceId = 0;      //副本id
        public int BeginTime = 0;        //注册时间
        public ClientPlatformType type;
        public TeamPlatform_STATE state = TeamPlatform_STATE.UnRegister;
        /// <summary>
        /// MatchBeginTime is in milliseconds while TimeOut is compared in seconds by Tick.
        /// </summary>
        public uint MatchBeginTime = 0;  //匹配倒计时开始时间
        public float TimeOut = 0;        //倒计时
        public long TeamId = 0;          //对方队伍ID
        public int PoolId= 0;           //队列id
        public sbyte RandomType = 0;
        /// <summary>
        /// The three lists are replaced by the server's vectors on a match invite or status update.
        /// </summary>
        public RpcDataVector<PlatformMemberInfo> Memberlist = new RpcDataVector<PlatformMemberInfo>();
        public RpcDataVector<PlatformMemberInfo> Acceptlist = new RpcDataVector<PlatformMemberInfo>();
        public RpcDataVector<PlatformMemberInfo> Waitlist = new RpcDataVector<PlatformMemberInfo>();

        /// <summary>
        /// Empties the match lists but leaves id, state and timing untouched.
        /// </summary>
        public void ClearMatchInfo()
        {
            if (Memberlist != null)
            {
                Memberlist.Clear();
            }
            if (Acceptlist != null)
            {
                Acceptlist.Clear();
            }
            if (Waitlist != null)
            {
                Waitlist.Clear();
            }
        }
    }
    /// <summary>
    /// Period given to mKillShowCounter, in the same units as the delTime passed to Tick.
    /// </summary>
    public const int durationTime = 3000;
    public List<RegisterInfo> RegisterInfoList=new List<RegisterInfo>();
    /// <summary>
    /// The registration whose match invite is being shown; reselected in DungeonCancel when it
    /// leaves the matched states.
    /// </summary>
    public RegisterInfo MatchOkInfo = null;
    /// <summary>
    /// Pending records shown one per counter period by Tick.
    /// </summary>
    protected Queue<UEGSCmd> mCellQueue = new Queue<UEGSCmd>();
    protected UECounter mKillShowCounter = new UECounter();
    PlatformType mPlatformType;
    public UETeamPlatformBaseMan(PlatformType type)
    {
        mPlatformType = type;
        mKillShowCounter.period = durationTime;
    }
    /// <summary>
    /// Clears the queue and every registration.
    /// </summary>
    public virtual void ClearAllInfo()
    {
        mCellQueue.Clear();
        RegisterInfoList.Clear();
    }
    public virtual void DoRegister(uint instanceId, int randomRegiste = 0)
    {
        UEC2SDlv.TeamPlatformRegister(instanceId, mPlatformType, randomRegiste);
    }
    /// <summary>
    /// Upserts the entry for the reply's tid and marks it Registered with the current time, pool id
    /// and random flag.
    /// </summary>
    public virtual void RegisterRe(GNET.PlatformRegister_Re p)
    {
        RegisterInfo re = GetRegisterInfo((uint)p.tid);
        if (re==null)
        {
            re = new RegisterInfo();
            RegisterInfoList.Add(re);
        }
        re.instanceId = (uint)p.tid;
        re.BeginTime = UETimeUtil.GetTime();
        re.state = TeamPlatform_STATE.Registered;
        re.PoolId = p.pool_id;
        re.RandomType = p.random_register;
    }
    public virtual void DoRegisterCancel(uint InstanceInfo)
    {
        UEC2SDlv.TeamPlatformCancel(InstanceInfo, mPlatformType);
    }
    /// <summary>
    /// Cancel confirmed: the entry is removed via the virtual DungeonCancel, so subclass overrides
    /// run too.
    /// </summary>
    public virtual void RegisterCancelRe(GNET.PlatformCancel_Re re)
    {
        DungeonCancel((uint)re.tid, false);
        DlgTeamWaiting dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (dlg != null && dlg.IsShow())
        {
            dlg.UpdateTeamInfo();
        }
    }
    /// <summary>
    /// A match invite needs an existing registration; otherwise it is logged and ignored.
    /// </summary>
    public virtual void MatchOKRe(GNET.PlatformTeamInvite teamInvite)
    {
        RegisterInfo re = GetRegisterInfo((uint)teamInvite.tid);
        if (re == null)
        {
            BelraVex.UELogMan.LogError("ERRO team match ok,but can not find the regist info which match ok");
            return;
        }
        re.instanceId = (uint)teamInvite.tid;
        re.Memberlist = teamInvite.member_list;
        // Start time for the timeout check in Tick.
        re.MatchBeginTime = UETimeUtil.GetMilliSecond();
        re.TimeOut = teamInvite.timeout;
        re.TeamId = teamInvite.wait_team_id;
        re.state = TeamPlatform_STATE.MatchOk;
        re.PoolId = teamInvite.pool_id;
        DlgTeamWaiting dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamWaiting>();
        if (dlg != null )
        {
            dlg.UpdateTeamInfo();
        }
        // Only the first matched entry takes MatchOkInfo; a later invite while one is shown does
        // not replace it.
        if (MatchOkInfo == null)
        {
            MatchOkInfo = re;
            if (mPlatformType == PlatformType.TEAM_INSTANCE)
            {
                UEGlobal.GetUIMan().OpenDialog<DlgTeamMatch>(false);
            }
        }
    }
    /// <summary>
    /// On decline the local entry is removed right away, without waiting for a server reply.
    /// </summary>
    public virtual void DoMatchEnter(bool isAgree, uint tid, long teamId, int poolId)
    {
        UEC2SDlv.TeamPlatformEnter(isAgree, tid, teamId, mPlatformType, poolId);
        if (!isAgree)
        {
            DungeonCancel(tid, false);
        }
    }
    /// <summary>
    /// Updates who has accepted and who is still pending for a matched registration.
    /// </summary>
    public virtual void MemberStatusRe(GNET.PlatformTeamInviteStatusNotify notify)
    {
        RegisterInfo re = GetRegisterInfo((uint)notify.tid);
        if (re == null)
        {
            BelraVex.UELogMan.LogError("MemberStatusRe: can not find registerinfo");
            return;
        }
        re.Acceptlist = notify.accept_list;
        re.Waitlist = notify.wait_list;
        re.PoolId = notify.pool_id;
        // For example, with 5 matched members, 3 accepted plus 2 waiting gives 5 and the match
        // continues; if one drops, 3 + 1 = 4 and the match falls back.
        int count = re.Acceptlist.Count + re.Waitlist.Count;
        //只要有一个人退出匹配状态，整个匹配过程结束，重新恢复注册状态
        if (re.Memberlist == null || count == 0 || count != re.Memberlist.Count)
        {
            // DungeonCancel(..., true) keeps the entry as Registered and moves MatchOkInfo to
            // another matched entry if one exists.
            if (re.state == TeamPlatform_STATE.MatchOk || re.state == TeamPlatform_STATE.Ready)
            {
                re.state = TeamPlatform_STATE.Registered;
                DungeonCancel(re.instanceId, true);
            }
            re.ClearMatchInfo();
            return;
        }
        // Only the host's own presence in the accept list changes state: AllReady when nobody is
        // still waiting, else Ready. If the host is absent the state stays MatchOk.
        if (re.Acceptlist != null)
        {
            
            for (int i = 0; i < re.Acceptlist.Count; i++)
            {
                GNET.Rpcdata.PlatformMemberInfo teammate = re.Acceptlist[i] as GNET.Rpcdata.PlatformMemberInfo;
                if (teammate != null && teammate.roleid == UEGlobal.GetHostPlayerID())
                {
                    if (re.Acceptlist.Count == count)
                    {
                        re.state = TeamPlatform_STATE.AllReady;
                    }
                    else
                    {
                        re.state = TeamPlatform_STATE.Ready;
                    }
                }
            }
        }

    }
    /// <summary>
    /// A member's rejection removes the whole registration for that tid.
    /// </summary>
    public virtual void MemberRejectRe(GNET.PlatformTeamInviteRejectNotify notify)
    {
        RegisterInfo re = GetRegisterInfo((uint)notify.tid);
        if (re == null)
        {
            BelraVex.UELogMan.LogError("MemberRejectRe: can not find registerinfo");
            return;
        }
        re.PoolId = notify.pool_id;
        DungeonCancel((uint)notify.tid, false);
    }
    /// <summary>
    /// The record is enqueued only when canAddIn is true.
    /// </summary>
    public virtual void AddInfo(UEGSCmd warInfo, bool canAddIn)
    {
        if (mCellQueue != null && mKillShowCounter != null && canAddIn)
        {
            mCellQueue.Enqueue(warInfo);
        }
    }

    /// <summary>
    /// Call every frame with the elapsed time so invite timeouts and the record queue advance.
    /// </summary>
    public virtual void Tick(uint delTime)
    {
        float time = 0;
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].state == TeamPlatform_STATE.MatchOk)
            {
                // Example: MatchBeginTime 10000, now 25500, gives 15.5 s; with TimeOut 15 the
                // invite expires and the entry is removed.
                time = (float)(UETimeUtil.GetMilliSecond() - RegisterInfoList[i].MatchBeginTime) / 1000;
                if (time > RegisterInfoList[i].TimeOut)
                {
                    RegisterInfoList[i].state = TeamPlatform_STATE.UnRegister;
                    DungeonCancel(RegisterInfoList[i].instanceId, false);
                }
            }
        }

        // At most one record is shown per period; the counter is reset before the dialog opens so
        // the next record waits a full period.
        if (mCellQueue != null && mCellQueue.Count > 0 && mKillShowCounter != null && mKillShowCounter.IncCounter(delTime))
        {
            // 清除计时器状态
            mKillShowCounter.Reset(false);

            DlgChaosBattleKill dlg = UEGlobal.GetUIMan().OpenDialog<DlgChaosBattleKill>(false);
            if (dlg != null)
            {
                dlg.Refresh(mCellQueue.Dequeue());
            }
        }
    }
    /// <summary>
    /// Removes only the first entry with this id, which is enough while entries stay unique per id.
    /// </summary>
    protected virtual void RemoveRegisterInstace(uint tid)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].instanceId == tid)
            {
                RegisterInfoList.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// True only for an entry with this id that is not in UnRegister.
    /// </summary>
    public virtual bool RegisterContain(uint tid)
    { 
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].instanceId == tid &&RegisterInfoList[i].state!=TeamPlatform_STATE.UnRegister)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Hook with no base behavior; UETeamDungeonMan builds its error messages here.
    /// </summary>
    public virtual void ReceiveError(GNET.PlatformRegister_Re p)
    {
    
    }
    /// <summary>
    /// Linear search returning the first entry with the id, or null.
    /// </summary>
    protected virtual RegisterInfo GetRegisterInfo(uint tid)
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].instanceId == tid)
            {
                return RegisterInfoList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// isRegist true demotes the entry to Registered, keeping it for the next match; false marks it
    /// UnRegister and removes it. An unknown tid does nothing.
    /// </summary>
    protected virtual void DungeonCancel(uint tid,bool isRegist)
    {
        RegisterInfo cancelInfo = GetRegisterInfo(tid);
        if (cancelInfo == null)
        {
            return;
        }
        if (isRegist)
        {
            cancelInfo.state = TeamPlatform_STATE.Registered;
        }
        else
        {
            cancelInfo.state = TeamPlatform_STATE.UnRegister;
            RemoveRegisterInstace(tid);
        }
        
        // MatchOkInfo survives while it is MatchOk, Ready or AllReady; otherwise it moves to the
        // first entry still in MatchOk, or null if none.
        if (MatchOkInfo != null && (MatchOkInfo.state == TeamPlatform_STATE.Registered || MatchOkInfo.state == TeamPlatform_STATE.UnRegister))
        {
            MatchOkInfo = null;
            for (int i = 0; i < RegisterInfoList.Count; i++)
            {
                if (RegisterInfoList[i].state == TeamPlatform_STATE.MatchOk)
                {
                    MatchOkInfo = RegisterInfoList[i];
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Maps a platform type to its global manager; any other value yields null.
    /// </summary>
    public static UETeamPlatformBaseMan GetTeamPlatformManByType(UETeamPlatformBaseMan.PlatformType type)
    {
        if (type == UETeamPlatformBaseMan.PlatformType.ARENA_INSTANCE)
        {
            return UEGlobal.GetArenaMan();
        }
        else if (type == UETeamPlatformBaseMan.PlatformType.TEAM_INSTANCE)
        {
            return UEGlobal.GetTeamDungeonMan();
        }
        else if (type == UETeamPlatformBaseMan.PlatformType.BATTLE_INSTANCE)
        {
            return UEGlobal.GetBattleMan();
        }
        else if (type == UETeamPlatformBaseMan.PlatformType.CHAORS_WAR_INSTANCE)
        {
            return UEGlobal.GetChaorsWarMan();
        }
        else if (type == UETeamPlatformBaseMan.PlatformType.BLOOD_INSTANCE)
        {
            return UEGlobal.GetBloodArenaMan();
        }
        return null;
    }
    /// <summary>
    /// Same mapping keyed by dungeon type; other dungeon types yield null.
    /// </summary>
    public static UETeamPlatformBaseMan GetTeamPlatformManByDungeon(UEDungeon.DUNGEON_TYPE type)
    {
        if (type == UEDungeon.DUNGEON_TYPE.ARENA3V3)
        {
            return UEGlobal.GetArenaMan();
        }
        else if (type == UEDungeon.DUNGEON_TYPE.TEAM)
        {
            return UEGlobal.GetTeamDungeonMan();
        }
        else if (type == UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            return UEGlobal.GetBattleMan();
        }
        else if (type == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            return UEGlobal.GetChaorsWarMan();
        }
        else if (type == UEDungeon.DUNGEON_TYPE.BLOODARENA)
        {
            return UEGlobal.GetBloodArenaMan();
        }
        return null;
    }
    /// <summary>
    /// True for an empty list.
    /// </summary>
    public bool IsAllUnRegister()
    {
        for (int i = 0; i <RegisterInfoList.Count;i++)
        {
            if (RegisterInfoList[i].state != TeamPlatform_STATE.UnRegister)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Counts only the Registered state; matched or ready entries do not count.
    /// </summary>
    public bool HaveRegisteredStateInstance()
    {
        for (int i = 0; i < RegisterInfoList.Count; i++)
        {
            if (RegisterInfoList[i].state == TeamPlatform_STATE.Registered)
            {
                return true;
            }
        }
        return false;
    }
}
