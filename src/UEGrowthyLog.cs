using System;
using System.Text;
using BelraVex;

/// <summary>
/// A Growthy log record: the fields every log starts with (tag, server, account, role, time);
/// each kind of log appends its own. The record goes out as one JSON object.
/// </summary>
public class UEGrowthyLog
{
    public string mLTag = string.Empty;
    protected int mServerID = 0;
    protected int mAccountVipLevel = 0;

    public UEGrowthyLog()
    {
        UEServerMan servMan = UEGlobal.GetServerListMan();
        if (servMan != null && servMan.SelectInfo != null)
        {
            mServerID = servMan.SelectInfo.ServerClusterId;
        }
        mAccountVipLevel = UEGlobal.GetHostVipLevel();
    }

    // the account as the sign-in provider knows it
    protected string ProviderKey
    {
        get
        {
            UESession session = UEGlobal.GetSession();
            if (session != null && session.AccountName != null)
            {
                return session.AccountName.getString("UTF-8");
            }
            return string.Empty;
        }
    }

    public string GetQuotationMark(string str)
    {
        return "\"" + str + "\"";
    }

    // this machine's time, e.g. 2016-08-27 13:05:09
    public string GetLocalTimeStr()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    // the common fields, each followed by a comma for the fields of the kind of log
    public virtual string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(GetQuotationMark("L_TAG") + ":" + GetQuotationMark(mLTag) + ",");
        sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey) + ",");
        sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(UEGlobal.GetHostPlayerID().ToString()) + ",");
        sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
        return sb.ToString();
    }

    public string GetSendStr()
    {
        return "{" + GetGrowthyStr() + "}";
    }
}


// PLAYEND log tag
public enum GROWTHY_PLAYEND_TAG
{
    PLAYEND,
    MAP_ENTER,
}

// kind of play that ended
public enum GROWTHY_PLAYEND_GMOD
{
    TUTORIAL,
    DUNGEUN,
    EVENT,
    FIELD_PLAY,
    GUILD_PLAY,
    PVP_GUILD_VS_GUILD,
}

public enum GROWTHY_PLAYEND_PWIN
{
    WIN,
    LOSE,
    LOST,
    DRAW,
}

public enum GROWTHY_PLAYEND_PWIN_DTL
{
    A_RANK,
    B_RANK,
    C_RANK,
    MOPUP1,
}

public enum GROWTHY_USERCHAR_PROFESSION
{
    WARRIOR,
    ROGUE,
    WIZARD,
    DANCER,
    ARCHER,
}

public enum GROWTHY_USERCHAR_STAT
{
    OWN,
}

public enum GROWTHY_USERITEM_CLASS
{
    RIDING,
    WING,
}

public enum GROWTHY_USERITEM_STATETYPE
{
    OWN,
    EQUIP,
    DELETE,
}

// why a social event happened
public enum GROWTHY_SOCIAL_RSN
{
}

public enum GROWTHY_ACHIEVEMENT_TAG
{
}

public enum GROWTHY_ACHIEVEMENT_CAT
{
}
