/*
 * Turns a guild event into a log string: the constructor keeps the tag name, guild id and level,
 * and GetGrowthyStr appends them after the base class's fields.
 */
using System.Text;

/// <summary>
/// Guild log: the guild and its level.
/// </summary>
public class UEGrowthyGuildLog : UEGrowthyLog
{
    private long mGuildID;
    private short mGuildLevel;

    public UEGrowthyGuildLog(GROWTHY_GUILD_TAG tag, long guildid, short guildlevel)
    {
        mLTag = tag.ToString();
        mGuildID = guildid;
        mGuildLevel = guildlevel;
    }

    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_GID") + ":" + GetQuotationMark(mGuildID.ToString()) + ",");
        // Only the id is quoted; the level goes in as a bare number.
        sb.Append(GetQuotationMark("L_GLEV") + ":" + mGuildLevel);
        return sb.ToString();
    }
}
