using System;

/// <summary>
/// The game's skill data: the buffs and skills of the skill tables.
/// </summary>
public class SkillsMan
{
    private const int SKILL_CLASS_PASSIVE = 1;

    public SkillExpTypes.SKILL_BUFF GetBuff(uint id)
    {
        return SkillExpTypes.GetBuff(id);
    }

    public bool IsPassiveSkill(uint id)
    {
        SkillExpTypes.SKILL_ESSENCE essence = SkillExpTypes.GetEssence(id);
        return essence != null && essence.skill_class == SKILL_CLASS_PASSIVE;
    }
}
