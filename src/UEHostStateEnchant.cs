/// <summary>
/// Host is casting a skill: stays until the skill visual ends or the skill is interrupted, then
/// stands. A push of the joystick interrupts a cast that allows moving.
/// </summary>
public class UEHostStateEnchant : UEHostState
{
    public UEHostStateEnchant(UEHostFSM fsm)
        : base(fsm)
    {
        idState = STATE_ID.STATE_ENCHANT;
    }

    public override bool Tick(uint deltime)
    {
        UESkillVisual visual = mHostFSM.SkillVisual;
        if (visual == null || !visual.IsCurSkillValid())
        {
            mHostFSM.CurCastSkill = 0;
            ChangeToStand(EVENT_ID.EVENT_STAND);
        }
        return true;
    }

    public override EVENT_RET OnEvent_InterruptSkill()
    {
        if (mHostFSM.SkillVisual != null)
        {
            mHostFSM.SkillVisual.StopSkill(true);
        }
        mHostFSM.CurCastSkill = 0;
        ChangeToStand(EVENT_ID.EVENT_STAND);
        return EVENT_RET.PROCESSED;
    }

    public override EVENT_RET OnEvent_Stand()
    {
        return EVENT_RET.STATEINVALID;
    }
}
