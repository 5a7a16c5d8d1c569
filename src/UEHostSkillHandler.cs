using System;
using UnityEngine;

/// <summary>
/// Casts the host's skills: checks that the host may cast and the skill is ready, then sends the
/// cast to the server, which answers with the perform.
/// </summary>
public class UEHostSkillHandler
{
    private UEHostPlayer mHost;

    public UEHostSkillHandler(UEHostPlayer host)
    {
        mHost = host;
    }

    public bool CastSkill(int idSkill)
    {
        return CastSkill(idSkill, false, 0, false);
    }

    /// <summary>
    /// target 0 casts at the selected target; showHint tells the host why a cast is refused.
    /// </summary>
    public bool CastSkill(int idSkill, bool forceAttack, long target, bool showHint)
    {
        if (mHost == null || mHost.IsDead() || idSkill <= 0)
        {
            return false;
        }

        // Learned skills, or ones the host is given (such as the QTE entry skill)
        UESkill skill = UEGlobal.GetHostUserSkill() != null ? UEGlobal.GetHostUserSkill().GetSkill(idSkill) : null;
        if (skill == null)
        {
            skill = UESkill.CreateSkill(idSkill);
        }
        if (skill == null)
        {
            return false;
        }

        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        UEHostCoolTime.CoolTime ct = coolTimeMan != null ? coolTimeMan.GetSkillCT(idSkill) : null;
        if (ct != null && ct.CurTime > 0)
        {
            if (showHint)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_COOLING"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        UESession session = UEGlobal.GetSession();
        if (session == null)
        {
            return false;
        }
        UEGSC2SCastSkill cmd = new UEGSC2SCastSkill();
        cmd.skill_id = idSkill;
        cmd.target = target != 0 ? target : mHost.GetSelTarget();
        cmd.force_attack = (byte)(forceAttack ? 1 : 0);
        Vector3 pos = mHost.GetPos();
        cmd.pos_x = pos.x;
        cmd.pos_y = pos.y;
        cmd.pos_z = pos.z;
        return session.SendGameData(cmd);
    }

    /// <summary>
    /// A hit on the host with nothing selected selects the attacker, so the host can strike back.
    /// </summary>
    public void OnAttackDamage(long attacker, long victim, long damage)
    {
        if (mHost == null || victim != mHost.CID || attacker == 0 || damage <= 0)
        {
            return;
        }
        if (mHost.GetSelTarget() == 0)
        {
            UEC2SCmd.CmdSelectTarget(attacker);
        }
    }
}
