// Object definitions
public class UEObjectDef
{
    // Name colours (UEUtility.GetObjectNameColor)
    public enum PLAYER_COLOR_TYPE
    {
        COLOR_SELF = 0,
        COLOR_BLUE = 1,
        COLOR_READ = 2,
        COLOR_EVIL = 3,
        COLOR_INVADER = 4,
    }

    // Whether a target may be attacked
    public enum TARGET_JUDGE
    {
        JUDGE_INVALID = -1,
        JUDGE_NOTOK = 0,
        JUDGE_OK = 1,
    }
}
