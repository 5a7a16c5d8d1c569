// Skill definitions shared with the server
public class GNETSKILL
{
    public enum SKILL_TYPE
    {
        TYPE_ATTACK = 0,
        TYPE_BLESS = 1,
        TYPE_CURSE = 2,
        TYPE_COUNT,
    }
}
