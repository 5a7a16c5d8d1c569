// A buff on a player as the server reports it; buffCounter counts its remaining time down
public class BuffInfo
{
    public enum BUFF_TYPE
    {
        BUFF = 0,
        DEBUFF = 1,
        CONTROL = 2,
    }

    public ushort id;
    public int level;
    public int endTime;         // server time the buff ends, 0 for none
    public int persistTime;     // seconds
    public long sender;
    public UECounter buffCounter;
    public BUFF_TYPE BuffType;
    public uint icon_id;
    public string Desc;
    public bool IsNew;
    public int playedAttID;

    // Order of control buffs, from the buff config
    public int priority
    {
        get
        {
            SkillExpTypes.SKILL_BUFF buff = UEBuff.GetBuffById(id);
            return buff != null ? buff.priority : 0;
        }
    }

    // Only buffs with an icon are shown
    public bool CanBuffDisplay()
    {
        return icon_id != 0;
    }
}
