/*
 * Runs the death state of a remote player. On entering, every action except the death one is
 * stopped. The die action is played both on the death event and again after the model loads. When
 * the death was not seen in sight, the action jumps near its end. Leaving the state stops the
 * death layer.
 */
using UnityEngine;

public class UEElsePlayerStateDead : UEElsePlayerState
{
    public UEElsePlayerStateDead(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_DEAD;
    }

    //------------------------------------
    // 接口
    //------------------------------------
    public override bool Tick(uint deltime)
    {
        return base.Tick(deltime);
    }

    //------------------------------------
    // 事件处理
    //------------------------------------
    public override EVENT_RET OnEvent_Dead()
    {
        PlayDeadAction(mElsePlayer.DieInSight);

        return EVENT_RET.PROCESSED;
    }

    public override void BeforeLeaveState(STATE_ID nextState, EVENT_ID evt)
    {
        base.BeforeLeaveState(nextState, evt);
        // 死亡要停止低昂腿动作
        mElsePlayer.StopLayerAction(BelraVex.UEACTIONLAYER.DEATH_LAYER);
    }

    //------------------------------------
    public override void BeforeChangeFromState(UEObjState preState, EVENT_ID evt)
    {
        mElsePlayer.StopActionExceptDeath();
    }

    //------------------------------------
    // 模型加载
    public override void OnModelLoaded()
    {
        base.OnModelLoaded();
        PlayDeadAction(mElsePlayer.DieInSight);
    }

    //------------------------------------
    // 内部实现
    //------------------------------------
    private void PlayDeadAction(bool dieInSight = false)
    {
        // Passes 0 for a death seen in sight and 0.99 otherwise, so an unseen death shows the
        // nearly finished die action instead of replaying it.
        float percent = dieInSight ? 0f : 0.99f;
        mElsePlayer.PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_DIE, false, false, percent);
    }
}
