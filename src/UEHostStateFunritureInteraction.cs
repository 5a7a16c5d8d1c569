/*
 * Drives the host through one furniture interaction as a small state machine ticked each frame.
 * RoteToInteract picks the piece and starting state and turns the host toward the hang point. Tick
 * then walks through ROTE_AND_PREPARE, BEGIN and IDLE, and in END plays the end actions before
 * switching to stand. mPlayedOnce and mCount are shared between these steps, to start actions only
 * once and to time the turn. Leaving the state ends the interaction on the host and resets
 * everything to NONE.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// Host interacts with a piece of furniture: turns to the hang point, hangs on it and plays the
/// begin and loop actions; on END plays the end actions and stands once they finish.
/// </summary>
public class UEHostStateFunritureInteraction : UEHostState
{
    /// <summary>
    /// Length of the turning phase, counted in the same units as the deltime given to Tick.
    /// </summary>
    private const int SET_DIR_TIME = 500;
    private UECounter mCount = new UECounter();
    public UEHostStateFunritureInteraction.State state;
    /// <summary>
    /// When true, the turn and the begin actions are skipped and the host starts in IDLE with the
    /// loop actions.
    /// </summary>
    public bool isEnterHome;
    public UEHomeFurnitureObjBase mfurnitureObj;
    /// <summary>
    /// In BEGIN and IDLE it keeps the start actions from being played twice. In END it is cleared
    /// once the end actions start, so END expects it to be true on arrival.
    /// </summary>
    private bool mPlayedOnce;

    public enum State
    {
        NONE = 0,
        ROTE_AND_PREPARE = 1,
        BEGIN = 2,
        IDLE = 3,
        END = 4,
    }

    public UEHostStateFunritureInteraction(UEHostFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_FURNITURE_INTERACTION;
        ResetState();
    }

    public override void ResetState()
    {
        mCount.period = SET_DIR_TIME;
        mCount.Reset(false);
        state = State.NONE;
        isEnterHome = false;
        mPlayedOnce = false;
        base.ResetState();
    }

    public override EVENT_RET OnEvent_FrunitureInteraction()
    {
        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Move()
    {
        // Moving away ends the interaction
        return ChangeCurState(STATE_ID.STATE_MOVE, EVENT_ID.EVENT_MOVE);
    }

    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        base.BeforeLeaveState(nextState, evt);
        mHostPlayer.EndFurnitureInteraction();
        // Resetting here means the next entry starts from NONE with a fresh counter.
        ResetState();
    }

    public void RoteToInteract(UEHomeFurnitureObjBase furnitureobj, bool isEnter)
    {
        mfurnitureObj = furnitureobj;
        isEnterHome = isEnter;
        // state is set before the hang lookup, so it changes even when no turn can be made.
        state = isEnterHome ? State.IDLE : State.ROTE_AND_PREPARE;
        mPlayedOnce = false;

        UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT hang = GetHang();
        UEActorEntity entity = mHostPlayer.GetActiveEntity(false);
        if (hang != null && entity != null)
        {
            Transform hangTarget = entity.GetModelTransform("CC_Ride");
            if (hangTarget != null)
            {
                mHostPlayer.SetDestDir(hang.GetHangRoteDir(hangTarget, mHostPlayer.ObjTransform), 100);
                // The counter is restarted so the turn phase waits a full SET_DIR_TIME from here.
                mCount.Reset(false);
            }
        }
    }

    private UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT GetHang()
    {
        // Null when there is no piece, the piece has no interactions, or the host has no
        // interaction data.
        if (mfurnitureObj == null || mfurnitureObj.InteractOperate == null || mHostPlayer.furnitureInteract == null)
        {
            return null;
        }
        return mfurnitureObj.InteractOperate.GetFurnitureHang(mHostPlayer.furnitureInteract.hangInteractId);
    }

    // Plays a named player action on the host's model
    private void PlayHostAction(string action, bool queue)
    {
        UEActorEntity entity = mHostPlayer.GetActiveEntity(false);
        string actName = UEGlobal.GetActionNames().GetPlayerActionName(action);
        if (entity == null || string.IsNullOrEmpty(actName))
        {
            return;
        }
        UEActionParam param = new UEActionParam(actName);
        UEObjectUtil.EntityPlayQueueAction(entity, param, queue);
    }

    private bool IsActionsOver(string playerAction, string furnitureAction)
    {
        UEActorEntity entity = mHostPlayer.GetActiveEntity(false);
        string playerAct = UEGlobal.GetActionNames().GetPlayerActionName(playerAction);
        string furnitureAct = UEGlobal.GetActionNames().GetNPCActionName(furnitureAction);
        // A missing entity counts as finished, so the check cannot wait on an absent model.
        return (entity == null || !entity.IsActionPlaying(playerAct)) &&
            (mfurnitureObj.GetActiveEntity() == null || !mfurnitureObj.GetActiveEntity().IsActionPlaying(furnitureAct));
    }

    public override bool Tick(uint deltime)
    {
        base.Tick(deltime);

        UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT hang = GetHang();
        UEActorEntity entity = mHostPlayer.GetActiveEntity(false);
        // Until the hang, both models and the furniture's full load are ready, nothing advances,
        // not even the turn counter.
        if (hang == null || entity == null || mfurnitureObj.GetActiveEntity() == null || !mfurnitureObj.mModelLoadAll)
        {
            return true;
        }
        int idx = mHostPlayer.furnitureInteract.hangInteractId;

        switch (state)
        {
            case State.ROTE_AND_PREPARE:
                if (mCount.IncCounter(deltime))
                {
                    state = State.BEGIN;
                    mHostPlayer.StopLayerAction(UEACTIONLAYER.MOVE_LAYER);
                    mHostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_HOME_WALK_STOP, false, true, 0, 1f);
                    mCount.Reset(false);
                }
                else
                {
                    // While the counter runs, the walk action keeps playing without restarting.
                    mHostPlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_HOME_WALK, false, false, 0, 1f);
                }
                break;
            case State.BEGIN:
                if (!mPlayedOnce)
                {
                    mPlayedOnce = true;
                    // Attaches the host at its CC_Ride bone to the piece's hanger for index idx.
                    // It then queues the begin and loop actions for both, so each loop follows its
                    // begin action.
                    mfurnitureObj.GetActiveEntity().AddEntityAttacher(UEModelBoneDef.HomeFurnitureHanger[idx], entity, UEModelBoneDef.HHHomeFurniture[idx], "CC_Ride");
                    PlayHostAction(hang.personal_beginning_operation, true);
                    mfurnitureObj.PlayAction(hang.beginning_operation, true, false);
                    PlayHostAction(hang.personal_circular_operation, true);
                    mfurnitureObj.PlayAction(hang.circular_operation, true, false);
                }
                else if (IsActionsOver(hang.personal_beginning_operation, hang.beginning_operation))
                {
                    state = State.IDLE;
                    mPlayedOnce = true;
                }
                break;
            case State.IDLE:
                if (isEnterHome && !mPlayedOnce)
                {
                    mPlayedOnce = true;
                    mfurnitureObj.GetActiveEntity().AddEntityAttacher(UEModelBoneDef.HomeFurnitureHanger[idx], entity, UEModelBoneDef.HHHomeFurniture[idx], "CC_Ride");
                    // The enter-home path attaches and starts the loop actions directly, without
                    // queueing.
                    PlayHostAction(hang.personal_circular_operation, false);
                    mfurnitureObj.PlayAction(hang.circular_operation, false, false);
                }
                break;
            // Nothing in this class sets END; the state field is public.
            case State.END:
                if (mPlayedOnce)
                {
                    // the end actions start once
                    mPlayedOnce = false;
                    // The standby layer is stopped by force so the loop action gives way to the
                    // end action.
                    entity.StopChannelActionForce(UEACTIONLAYER.STANDBY_LAYER);
                    PlayHostAction(hang.personal_ending_operation, false);
                    mfurnitureObj.PlayAction(hang.ending_operation, false, false);
                }
                else if (IsActionsOver(hang.personal_ending_operation, hang.ending_operation))
                {
                    ChangeToStand(EVENT_ID.EVENT_STAND);
                }
                break;
        }
        return true;
    }
}
