/*
 * Runs the enchant state of a remote player, whose tick does nothing, so it lasts until an event
 * moves it on. Interrupting a skill first stops the skill visual through the base handler and then
 * switches to stand.
 */
using UnityEngine;

public class UEElsePlayerStateEnchant : UEElsePlayerState
{
    public UEElsePlayerStateEnchant(UEElsePlayerFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_ENCHANT;
    }

    //
    //
    //
    public override bool Tick(uint deltime)
    {
        return true;
    }

    //------------------------------------
    // 内部事件响应
    //------------------------------------
    //  打断技能
    public override EVENT_RET OnEvent_InterruptSkill()
    {
        base.OnEvent_InterruptSkill();

        ChangeToStand(EVENT_ID.EVENT_STAND);

        return EVENT_RET.PROCESSED;
    }
}
