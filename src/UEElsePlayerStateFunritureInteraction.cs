/*
 * Drives a remote player's interaction with a home furniture object through a small phase machine.
 * In ROTE_AND_PREPARE the player turns toward the hang point and walks for one counter period.
 * BEGIN attaches the player to the furniture and plays the begin actions on both until neither is
 * playing. IDLE keeps the looping pose, and END plays the ending actions and switches to stand
 * once both stop. RoteToInteract sets the furniture and the first phase; until then the phase is
 * NONE and Tick does nothing. Hang data is looked up every tick by the player's hangInteractId,
 * and leaving the state ends the interaction and resets all phase fields.
 */
using UnityEngine;
using UEPlayerDef;
using BelraVex;


public class UEElsePlayerStateFunritureInteraction : UEElsePlayerState
{
    /// <summary>
    /// Counter period compared against the tick deltas added in ROTE_AND_PREPARE; it is re-applied
    /// on every reset.
    /// </summary>
    private const int SET_DIR_TIME = 500;
    private UECounter mCount = new UECounter();
    /// <summary>
    /// Public so code outside the state can read or set the current phase.
    /// </summary>
    public UEElsePlayerStateFunritureInteraction.State state;
    /// <summary>
    /// When true, RoteToInteract starts directly in IDLE, and IDLE then does the attaching that
    /// BEGIN would otherwise have done.
    /// </summary>
    public bool isEnterHome;
    public UEHomeFurnitureObjBase mfurnitureObj;

    /// <summary>
    /// One-shot flags: each phase's start actions run on its first tick only, and later ticks of
    /// BEGIN and END poll for the actions to finish.
    /// </summary>
    public bool isBeginPlayOnce;
    public bool isCyclePlayOnce;
    public bool isEndPlayOnce;

    public enum State
    {
        NONE = 0,
        ROTE_AND_PREPARE = 1,  //旋转并转身
        BEGIN = 2,  //交互准备开始
        IDLE = 3,  //保持状态
        END = 4,  //结束
    }


    public UEElsePlayerStateFunritureInteraction(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_FURNITURE_INTERACTION;

        // Needed because CreateState calls ResetState only on a reused instance, not on a newly
        // built one.
        ResetState();
    }

    public override void ResetState()
    {
        // The period is set before Reset so the restarted counter uses it; mfurnitureObj is not
        // cleared here and is replaced by the next RoteToInteract.
        mCount.period = SET_DIR_TIME;
        mCount.Reset(false);
        state = State.NONE;
        isBeginPlayOnce = false;
        isCyclePlayOnce = false;
        isEndPlayOnce = false;
        isEnterHome = false;

        base.ResetState();
    }

    public override EVENT_RET OnEvent_FrunitureInteraction()
    {
        // A repeated furniture-interaction event is absorbed so the running phase isn't disturbed.
        return EVENT_RET.PROCESSED;
    }

    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        base.BeforeLeaveState(nextState, evt);

        //  家具交互逻辑处理
        if (mElsePlayer != null)
        {
            // The player's interaction is ended first; the reset then makes the cached instance
            // start from NONE on its next entry.
            mElsePlayer.EndFurnitureInteraction();
        }

        //重置状态
        ResetState();
    }

    public void RoteToInteract(UEHomeFurnitureObjBase furnitureobj, bool isEnter)
    {
        mfurnitureObj = furnitureobj;
        isEnterHome = isEnter;
        // The phase is set before the null checks, so it changes even when the turn direction
        // can't be computed.
        state = isEnterHome ? State.IDLE : State.ROTE_AND_PREPARE;

        if (mElsePlayer != null && mElsePlayer.GetActiveEntity() != null && mfurnitureObj != null &&
            furnitureobj.InteractOperate != null && mCount != null &&
            mElsePlayer.furnitureInteract != null)
        {
            // The player's hangInteractId picks which hang point of the furniture is used, both
            // here and in Tick.
            int isHang = mElsePlayer.furnitureInteract.hangInteractId;

            UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT tempActData =
                furnitureobj.InteractOperate.GetFurnitureHang(isHang);

            if (tempActData != null)
            {
                // The turn direction is derived from the player model's "CC_Ride" transform and
                // the object transform, then applied through SetDestDir with 100.
                Transform hangTarget = mElsePlayer.GetActiveEntity().GetModelTransform("CC_Ride");

                if (hangTarget != null)
                {
                    mElsePlayer.SetDestDir(tempActData.GetHangRoteDir(hangTarget, mElsePlayer.ObjTransform), 100);
                    // Restarts the counter so the walk period in ROTE_AND_PREPARE is measured from
                    // the turn.
                    mCount.Reset(false);
                }
            }
        }
    }

    public override bool Tick(uint deltime)
    {
        base.Tick(deltime);

        // Nothing advances until both entities exist and the furniture model has fully loaded; the
        // phase simply waits on later ticks.
        if (mfurnitureObj != null && mfurnitureObj.InteractOperate != null && mElsePlayer != null &&
            mElsePlayer.furnitureInteract != null && mfurnitureObj.GetActiveEntity() != null && mElsePlayer.GetActiveEntity() != null && mfurnitureObj.mModelLoadAll)
        {
            int countInteract = mElsePlayer.furnitureInteract.hangInteractId;

            UEInteractFurnitureActionOperate.FURNITTURE_HANG_POINT_INTERACT tempActData =
                mfurnitureObj.InteractOperate.GetFurnitureHang(countInteract);

            if (tempActData != null)
            {
                switch (state)
                {
                    case State.ROTE_AND_PREPARE:
                        {
                            if (mCount != null)
                            {
                                // Until the counter period has passed, the home walk action is
                                // re-issued each tick; once it passes, the move layer stops,
                                // walk-stop plays, the counter restarts and the phase becomes
                                // BEGIN.
                                if (mCount.IncCounter(deltime))
                                {
                                    if (mElsePlayer != null)
                                    {
                                        state = State.BEGIN;

                                        mElsePlayer.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
                                        mElsePlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_HOME_WALK_STOP, false, true, 0, 1f);

                                        mCount.Reset(false);
                                    }
                                }
                                else
                                {
                                    mElsePlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_HOME_WALK, false, false, 0, 1f);
                                }
                            }
                        }
                        break;
                    case State.BEGIN:
                        {
                            // The first BEGIN tick attaches the player's model to the furniture at
                            // the bone pair indexed by the hang id. It then issues the begin
                            // actions and the circular actions for both the player and the
                            // furniture.
                            if (!isBeginPlayOnce)
                            {
                                isBeginPlayOnce = true;

                                UELogMan.LogError("INTERATION begin");

                                if (mfurnitureObj != null && mElsePlayer != null && mfurnitureObj.GetActiveEntity() != null && mElsePlayer.GetActiveEntity() != null)
                                {
                                    //挂接点
                                    mfurnitureObj.GetActiveEntity().AddEntityAttacher(UEModelBoneDef.HomeFurnitureHanger[countInteract], mElsePlayer.GetActiveEntity(), UEModelBoneDef.HHHomeFurniture[countInteract], "CC_Ride");

                                    string playerAction = tempActData.personal_beginning_operation;
                                    string furnitureAction = tempActData.beginning_operation;

                                    mElsePlayer.PlayAction(playerAction, true, false);
                                    mfurnitureObj.PlayAction(furnitureAction, true, false);

                                    mElsePlayer.PlayAction(tempActData.personal_circular_operation, true, false);
                                    mfurnitureObj.PlayAction(tempActData.circular_operation, true, false);

                                    UELogMan.LogError("家具动作:" + tempActData.beginning_operation + " 人物动作: " + tempActData.personal_beginning_operation);
                                }
                            }
                            else
                            {
                                bool isPlayFinishFurniture = false;
                                bool isPlayFinishElse = false;

                                // Player actions resolve through the player action table and
                                // furniture actions through the NPC table. If either entity is
                                // missing, its flag stays false and the phase keeps waiting.
                                string animpath = UEGlobal.GetActionNames().GetPlayerActionName(tempActData.personal_beginning_operation);
                                if (mElsePlayer.GetActiveEntity() != null && !mElsePlayer.GetActiveEntity().IsActionPlaying(animpath))
                                {
                                    isPlayFinishElse = true;
                                }

                                string animpath2 = UEGlobal.GetActionNames().GetNPCActionName(tempActData.beginning_operation);
                                if (mfurnitureObj != null && mfurnitureObj.GetActiveEntity() != null && !mfurnitureObj.GetActiveEntity().IsActionPlaying(animpath2))
                                {
                                    isPlayFinishFurniture = true;
                                }

                                if (isPlayFinishFurniture && isPlayFinishElse)
                                {
                                    state = State.IDLE;
                                }
                            }
                        }
                        break;
                    case State.IDLE:
                        {
                            if (!isCyclePlayOnce)
                            {
                                // Reached first without BEGIN only when isEnterHome was set; the
                                // flag is marked in either case, so IDLE's start work happens
                                // once.
                                if (isEnterHome)
                                {
                                    if (mElsePlayer != null && mfurnitureObj != null && mfurnitureObj.GetActiveEntity() != null && mElsePlayer.GetActiveEntity() != null)
                                    {
                                        //挂接点
                                        mfurnitureObj.GetActiveEntity().AddEntityAttacher(UEModelBoneDef.HomeFurnitureHanger[countInteract], mElsePlayer.GetActiveEntity(), UEModelBoneDef.HHHomeFurniture[countInteract], "CC_Ride");

                                        mElsePlayer.PlayAction(tempActData.personal_circular_operation, false, false);
                                        mfurnitureObj.PlayAction(tempActData.circular_operation, false, false);
                                    }
                                }

                                isCyclePlayOnce = true;

                                UELogMan.LogMsg("INTERATION Cycle");
                            }
                        }
                        break;
                    case State.END:
                        {
                            // The first END tick force-stops the standby channel so the ending
                            // actions aren't covered by the loop.
                            if (!isEndPlayOnce)
                            {
                                isEndPlayOnce = true;

                                UELogMan.LogError("INTERATION END");

                                if (mfurnitureObj != null && mElsePlayer != null && mfurnitureObj.GetActiveEntity() != null && mElsePlayer.GetActiveEntity() != null)
                                {
                                    mElsePlayer.GetActiveEntity().StopChannelActionForce(UEACTIONLAYER.STANDBY_LAYER);
                                    mElsePlayer.PlayAction(tempActData.personal_ending_operation, false, false);
                                    mfurnitureObj.PlayAction(tempActData.ending_operation, false, false);
                                }
                            }
                            else
                            {
                                bool isPlayFinishFurniture = false;
                                bool isPlayFinishElse = false;

                                // Switches to stand only after neither ending action is still
                                // playing; each tick returns true regardless.
                                string animpath = UEGlobal.GetActionNames().GetPlayerActionName(tempActData.personal_ending_operation);
                                if (mElsePlayer != null && mElsePlayer.GetActiveEntity() != null && !mElsePlayer.GetActiveEntity().IsActionPlaying(animpath))
                                {
                                    isPlayFinishElse = true;
                                }

                                string animpath2 = UEGlobal.GetActionNames().GetNPCActionName(tempActData.ending_operation);
                                if (mfurnitureObj != null && mfurnitureObj.GetActiveEntity() != null && !mfurnitureObj.GetActiveEntity().IsActionPlaying(animpath2))
                                {
                                    isPlayFinishFurniture = true;
                                }

                                if (isPlayFinishFurniture && isPlayFinishElse)
                                {

                                    ChangeToStand(EVENT_ID.EVENT_STAND);
                                }
                            }
                        }
                        break;
                }
            }
        }

        return true;
    }
}
