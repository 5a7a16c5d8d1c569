using UnityEngine;
using BelraVex;

/// <summary>
/// Another player in sight. The server moves it (EVENT_MOVE with the FSM's ServMove param) and
/// its FSM plays the matching actions; it keeps its own move info and team state.
/// </summary>
public class UEElsePlayer : UEPlayer
{
    public enum ELSEPLAYER_TEAMSTATE
    {
        INTEAM_STATE_NONE = 0,
        INTEAM_STATE_MEMBER = 1,
        INTEAM_STATE_LEADER = 2,
    }

    // Move as the server reports it
    public class ElseMoveInfo
    {
        public uint MoveFlags;
        public float Speed;
    }

    public UEElsePlayer(UEPlayerMan manager)
        : base(manager)
    {
        ClassID = OBJECT_CLASS.OCID_ELSEPLAYER;
        MoveInfo = new ElseMoveInfo();
        FSM = new UEElsePlayerFSM(this);
        TeamState = ELSEPLAYER_TEAMSTATE.INTEAM_STATE_NONE;
    }

    public UEElsePlayerFSM FSM { get; private set; }
    public ElseMoveInfo MoveInfo { get; private set; }
    public bool BaseInfoReady { get; set; }
    public bool EquipInfoReady { get; set; }
    // Entered sight by being born there, rather than by walking in
    public bool BornInSight { get; private set; }
    public bool PathMoveStartSeg { get; set; }
    public ELSEPLAYER_TEAMSTATE TeamState { get; set; }

    private Vector3 mDestPos;
    private uint mDestPosTime;
    private uint mDestPosCnt;

    // Takes the player's info as it comes into sight; returns false when the model can't be
    // loaded. The name comes later with the base info.
    public bool Init(UEGSS2CPlayerInfo.Info info, bool bornInSight)
    {
        CID = info.cid;
        Level = info.level;
        Profession = info.prof;
        Gender = info.gender;
        CampMask = info.faction;
        BornInSight = bornInSight;
        DieInSight = false;
        SetPos(info.pos);
        SetServerPos(info.pos);
        SetDir(UEMathUtil.DecompressDirH(info.dir));
        ObjTransform.gameObject.name = "ElsePlayer_" + CID;
        bool loaded = LoadPlayerModel();
        SetInfoState(info.infoState);
        return loaded;
    }

    // The shown parts follow the state bits: shape, servant, companion, wing, horcrux
    public void SetInfoState(UEGSS2CPlayerInfo.InfoState state)
    {
        if (state == null)
        {
            return;
        }
        States = state.state;
        ChangeShape(DoHaveState((ulong)ObjectState.STATE_TRANSFORM) ? (uint)state.idChanged : 0);
        SetServant(DoHaveState((ulong)ObjectState.STATE_GROOM) ? state.servantId : 0);
        SetFollowing(DoHaveState((ulong)ObjectState.STATE_FOLLOW) ? state.followingId : 0);
        SetWing(DoHaveState((ulong)ObjectState.STATE_CONSTWING) ? (uint)state.wingId : 0, ChangedShapeConf);
        if (DoHaveState((ulong)ObjectState.STATE_BEING_VAMPIRE))
        {
            HorcruxId = state.horcruxId;
        }
        LeagueCaste = (LEAGUE_CASTES)state.caste;
        if (IsDead())
        {
            FSM.OnEvent(EVENT_ID.EVENT_DEAD);
        }
        else if (FSM.GetCurStateID() == STATE_ID.STATE_DEAD)
        {
            FSM.OnEvent(EVENT_ID.EVENT_REVIVE);
        }
    }

    public override bool IsMoving()
    {
        return FSM.curState != null && (FSM.curState.idState == STATE_ID.STATE_MOVE || FSM.curState.idState == STATE_ID.STATE_PATHMOVE);
    }

    protected override void OnPlayerModelLoaded(UEEntityMessageParam param)
    {
        base.OnPlayerModelLoaded(param);
        if (param.LoadType == UEMODEL_TYPE.ENTITY)
        {
            FSM.OnModelLoaded();
        }
    }

    // Plays a named action of the player's action table
    public void PlayAction(string action, bool queue, bool restart)
    {
        UEActorEntity entity = GetActiveEntity(false);
        string actName = UEGlobal.GetActionNames().GetPlayerActionName(action);
        if (entity == null || !entity.IsLoaded() || string.IsNullOrEmpty(actName))
        {
            return;
        }
        UEActionParam param = new UEActionParam(actName);
        param.restart = restart;
        UEObjectUtil.EntityPlayQueueAction(entity, param, queue);
    }

    // One step along dir at speed (m/s) for sec seconds, kept on the ground
    public Vector3 MoveStep(Vector3 dir, float speed, float sec)
    {
        Vector3 pos = GetPos() + dir * (speed * sec);
        UEWorld world = PlayerMan != null ? PlayerMan.masterWorld : null;
        if (world != null && world.WorldLoaded && !IsFloating() && PathMoveTID == 0)
        {
            pos.y = world.GetGroundHeight(pos);
        }
        return pos;
    }

    // Slides to pos within time ms
    public void SetDestPos(Vector3 pos, uint time)
    {
        if (time == 0)
        {
            SetPos(pos);
            mDestPosTime = 0;
            return;
        }
        mDestPos = pos;
        mDestPosTime = time;
        mDestPosCnt = 0;
    }

    // The server starts the next segment of a path move
    public void SetPathMoveNextSeg(uint tid, int seg)
    {
        PathMoveStartSeg = true;
        if (!SetPathMove(tid, seg))
        {
            PathMoveStartSeg = false;
        }
    }

    public void Killed(long idKiller)
    {
        States |= (ulong)ObjectState.STATE_DEAD;
        DieInSight = true;
        CurHP = 0;
        FSM.OnEvent(EVENT_ID.EVENT_DEAD);
    }

    public void Revive(UEGSS2CPlayerRevive cmd)
    {
        States &= ~(ulong)ObjectState.STATE_DEAD;
        DieInSight = false;
        SetPos(cmd.pos);
        SetServerPos(cmd.pos);
        FSM.OnEvent(EVENT_ID.EVENT_REVIVE);
    }

    public void OnGSCmdStopSkill(UEGSS2CStopSkill cmd)
    {
        FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
    }

    public override void Tick(uint deltime)
    {
        base.Tick(deltime);

        if (mDestPosTime > 0)
        {
            mDestPosCnt += deltime;
            if (mDestPosCnt >= mDestPosTime)
            {
                SetPos(mDestPos);
                mDestPosTime = 0;
            }
            else
            {
                float t = (float)deltime / (mDestPosTime - mDestPosCnt + deltime);
                SetPos(Vector3.Lerp(GetPos(), mDestPos, t));
            }
        }

        FSM.Tick(deltime);
    }
}
