// Buff look-ups: the buff config and its texts
public class UEBuff
{
    public static SkillExpTypes.SKILL_BUFF GetBuffById(uint id)
    {
        return SkillExpTypes.GetBuff(id);
    }

    // What the buff does, empty for an unknown buff
    public static string GetBuffDesById(uint id)
    {
        SkillExpTypes.SKILL_BUFF buff = GetBuffById(id);
        if (buff == null || UEGlobal.GetDataMan() == null)
        {
            return string.Empty;
        }
        return UEGlobal.GetDataMan().GetSkillTextByID(buff.buffdes);
    }

    // The text popped when the buff takes effect
    public static string GetBuffTakeEffectDesById(uint id)
    {
        SkillExpTypes.SKILL_BUFF buff = GetBuffById(id);
        if (buff == null || buff.takeEffectDes == 0 || UEGlobal.GetDataMan() == null)
        {
            return string.Empty;
        }
        return UEGlobal.GetDataMan().GetSkillTextByID(buff.takeEffectDes);
    }
}
