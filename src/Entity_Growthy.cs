/*
 * Builds the text payloads for analytics log events: a play-end record, a social record and user,
 * character and item profile records, each a derived UEGrowthyLog. Each type adds its own
 * key:value pairs after whatever base.GetGrowthyStr() produces, quoting keys and string values
 * through GetQuotationMark while numbers go in bare. The play-end log reads every value from a
 * UEPlayEndParam struct filled by the caller. The user-info log instead reads live game state from
 * UEGlobal: wallet and friend counts once in its constructor, and player and character details at
 * the moment each Get...Str method is called.
 */
using System.Linq;
using System.Text;
using BelraVex;

/// <summary>
/// Carries every value for one play-end record; callers set only the fields relevant to their mode,
/// so unset strings stay null and unset ints and enums stay at their default zero value.
/// </summary>
public struct UEPlayEndParam
{
    public string LTG;                  public string PID;                  public string ULV;                  public string ULVS;                 
    public GROWTHY_PLAYEND_GMOD Mod;    public string PlayedStage;          public GROWTHY_PLAYEND_PWIN Win;    public GROWTHY_PLAYEND_PWIN_DTL WinDtl;
    public int SCR;                     public int KMON;                    public int CASH;                    public int GOLD;            public int EXPR;
    public int PTM;                     public string REP;                  public string IREP;                 public string AUTO;
    public string IID;                  public int CNT;
    public string PGID;                 public string  FCID;                public string FLEV;                 public string STR2;         public string STR3;
    
    /// <summary>
    /// Wraps the single item as a one-element list, e.g. IID "1005" and CNT 2 give
    /// "[{L_IID:1005,L_CNT:2}]"; the inner keys and values are not quoted here.
    /// </summary>
    public string GetItemStr()
    {
        return "[{L_IID:" + IID + ",L_CNT:" + CNT + "}]";
    }

    /// <summary>
    /// Same one-element list shape as GetItemStr, pairing the character id FCID with its level
    /// FLEV.
    /// </summary>
    public string GetFCharStr()
    {
        return "[{L_CID:"+FCID+",L_LEV:"+FLEV+"}]";
    }
}

/// <summary>
/// PlayEnd日志
/// </summary>
public class UEGrowthyPlayEndLog : UEGrowthyLog
{
    /// <summary>
    /// LTG must be non-null because ToString is called on it; it becomes the log tag used by the
    /// base class.
    /// </summary>
    public UEGrowthyPlayEndLog(UEPlayEndParam param)
    {
        Param = param;
        mLTag = param.LTG.ToString();
    }
    //在现有的日志里面，每次操作就都填充一些日志信息进去，但是这样可能太繁杂和容易出错。
    //而且不同的用户使用的日志可能不同。因此，我认为可以采用一个事件类的方式。每个事
    //件对象，包含它需要的参数，输出自己这部分的LogString。
    //比如下面的类，表示PlayEndLog的LogString的一个事件，加到日志包中，就得到整个日
    //志String

    public UEPlayEndParam Param
    {
        get;
        set;
    }

    /// <summary>
    /// Field order is fixed and every pair but the last ends with a comma, so any new pair must be
    /// inserted before L_STR3 or given its own leading comma. L_ITEM and L_FCHAR hold the bracketed
    /// strings from the struct helpers, passed through GetQuotationMark like the other string
    /// values.
    /// </summary>
    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_ULV_S") + ":" + GetQuotationMark(Param.ULVS) + ",");
        sb.Append(GetQuotationMark("L_PID") + ":" + GetQuotationMark(Param.PID) + ",");
        sb.Append(GetQuotationMark("L_GMOD") + ":" + GetQuotationMark(Param.Mod.ToString()) + ",");
        sb.Append(GetQuotationMark("L_STG") + ":" + GetQuotationMark(Param.PlayedStage) + ",");
        sb.Append(GetQuotationMark("L_PWIN") + ":" + GetQuotationMark(Param.Win.ToString()) + ",");
        sb.Append(GetQuotationMark("L_PWIN_DTL") + ":" + GetQuotationMark(Param.WinDtl.ToString()) + ",");
        sb.Append(GetQuotationMark("L_SCR") + ":" + Param.SCR + ",");
        sb.Append(GetQuotationMark("L_KMON") + ":" + Param.KMON + ",");
        sb.Append(GetQuotationMark("L_CASH_G") + ":" + Param.CASH + ",");
        sb.Append(GetQuotationMark("L_GOLD_G") + ":" + Param.GOLD + ",");
        sb.Append(GetQuotationMark("L_EXPR_G") + ":" + Param.EXPR + ",");
        sb.Append(GetQuotationMark("L_PTM") + ":" + Param.PTM + ",");
        sb.Append(GetQuotationMark("L_REP") + ":" + GetQuotationMark(Param.REP) + ",");
        sb.Append(GetQuotationMark("L_IREP") + ":" + GetQuotationMark(Param.IREP) + ",");
        sb.Append(GetQuotationMark("L_AUTO") + ":" + GetQuotationMark(Param.AUTO) + ",");
        sb.Append(GetQuotationMark("L_ITEM") + ":" + GetQuotationMark(Param.GetItemStr()) + ",");
        sb.Append(GetQuotationMark("L_PGID") + ":" + GetQuotationMark(Param.PGID) + ",");
        sb.Append(GetQuotationMark("L_FCHAR") + ":" + GetQuotationMark(Param.GetFCharStr()) + ",");
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(Param.STR2) + ",");
        sb.Append(GetQuotationMark("L_STR3") + ":" + GetQuotationMark(Param.STR3));
        return sb.ToString();
    }
}


/// <summary>
/// 社交日志
/// </summary>
public class UEGrowthySocialLog : UEGrowthyLog
{
    /// <summary>
    /// The tag is fixed here, unlike the play-end log, which takes its tag from the caller's
    /// parameter.
    /// </summary>
    public UEGrowthySocialLog()
    {
        mLTag = "SOCIAL";
    }
    /// <summary>
    /// 社交原因
    /// </summary>
    public GROWTHY_SOCIAL_RSN SocialType
    {
        get;
        set;
    }

    /// <summary>
    /// 好友的AccountID
    /// </summary>
    public string FRN_MID
    {
        get;
        set;
    }

    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_RSN") + ":" + GetQuotationMark(SocialType.ToString()) + ",");
        sb.Append(GetQuotationMark("L_FRN_MID") + ":" + GetQuotationMark(FRN_MID));
        return sb.ToString();
    }
}

/// <summary>
/// 用户信息日志
/// </summary>
public class UEGrowthyUserInfoLog : UEGrowthyLog
{
    /// <summary>
    /// Field initializers run before this body, so any counter whose manager is null keeps its "0"
    /// default. Values are captured once, at construction; a log object reused later reports stale
    /// numbers.
    /// </summary>
    public UEGrowthyUserInfoLog()
    {
        if (UEGlobal.GetHostTreasure() != null)
        {
            PCash = UEGlobal.GetHostTreasure().GetTotalCashStr();
            FCash = UEGlobal.GetHostTreasure().GetMoneyStr();
        }
        if (UEGlobal.GetFriendMan() != null)
        {
            FRN = UEGlobal.GetFriendMan().GetFriendCount().ToString();
            LFRN = UEGlobal.GetFriendMan().GetThirdPartyFriendCount().ToString();
        }
    }


    /// <summary>
    /// Held as strings but appended unquoted in GetGrowthyUserInfoStr, so each must stay a plain
    /// numeric text.
    /// </summary>
    public string PCash = "0";
    public string FCash = "0";
    public string FRN = "0";
    public string LFRN = "0";

    /// <summary>
    /// Maps profession codes 1 to 5 onto enum names, e.g. 3 gives "WIZARD". Any other code, or no
    /// host player at all, falls back to "WARRIOR".
    /// </summary>
    public string GetProf(int prof)
    {
        GROWTHY_USERCHAR_PROFESSION retStr = GROWTHY_USERCHAR_PROFESSION.WARRIOR;
        if (UEGlobal.GetHostPlayer() != null)
        {
            switch (prof)
            {
                case 1:
                    retStr = GROWTHY_USERCHAR_PROFESSION.WARRIOR;
                    break;
                case 2:
                    retStr = GROWTHY_USERCHAR_PROFESSION.ROGUE;
                    break;

                case 3:
                    retStr = GROWTHY_USERCHAR_PROFESSION.WIZARD;
                    break;
                case 4:
                    retStr = GROWTHY_USERCHAR_PROFESSION.DANCER;
                    break;
                case 5:
                    retStr = GROWTHY_USERCHAR_PROFESSION.ARCHER;
                    break;
            }
        }

        return retStr.ToString();
    }

    /// <summary>
    /// Returns a list holding one character object, or "[]" when the host player or host user is
    /// missing. L_STR2 is "Y" when the player belongs to a league, i.e. GetLeagueID() is non-zero,
    /// and "N" otherwise; L_STR1 is always "Y" and L_CUID always empty. The finished string is also
    /// written to the default log file before it is returned.
    /// </summary>
    public string GetCharacterString(GROWTHY_USERCHAR_STAT state)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[");
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        UEHostUser user = UEGlobal.GetHostUser();
        if (player != null && user!=null)
        {
            sb.Append("{");
            sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
            sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
            sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey.ToString()) + ",");
            sb.Append(GetQuotationMark("L_CUID") + ":" + GetQuotationMark(string.Empty) + ",");
            sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(player.CID.ToString()) + ",");
            sb.Append(GetQuotationMark("L_LEV") + ":" + player.Level + ",");
            sb.Append(GetQuotationMark("L_HP") + ":" + player.CurHP + ",");
            sb.Append(GetQuotationMark("L_OFP") + ":" + player.ExtProp.dmgLow + ",");
            sb.Append(GetQuotationMark("L_DFP") + ":" + player.ExtProp.def + ",");
            sb.Append(GetQuotationMark("L_NUM1") + ":" + player.FightPower + ",");
            sb.Append(GetQuotationMark("L_STR1") + ":" + GetQuotationMark("Y") + ",");
            if (player.GetLeagueID() != 0)
            {
                sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark("Y") + ",");
            }
            else
            {
                sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark("N") + ",");
            }
            sb.Append(GetQuotationMark("L_CAT") + ":" + GetQuotationMark(GetProf(player.Profession)) + ",");
            sb.Append(GetQuotationMark("L_STAT") + ":" + GetQuotationMark(state.ToString()));
			sb.Append("}");
        }
        sb.Append("]");
        UELogMan.LogError("UserCharInfo----------" + sb.ToString(), LoggerFile.LF_DEFAULT);
        return sb.ToString();
    }

    /// <summary>
    /// Always yields exactly one item object with L_CNT fixed at 1. L_CID carries the host player
    /// id only for EQUIP; every other state leaves it empty.
    /// </summary>
    public string GetItemString(GROWTHY_USERITEM_CLASS itemClass, GROWTHY_USERITEM_STATETYPE itemState, string itemID, string itemLevel)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("[{");
        sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey.ToString()) + ",");
        sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
        sb.Append(GetQuotationMark("L_IUID") + ":" + GetQuotationMark(string.Empty) + ",");
        sb.Append(GetQuotationMark("L_IID") + ":" + GetQuotationMark(itemID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_LEV") + ":" + GetQuotationMark(itemLevel.ToString()) + ",");
        sb.Append(GetQuotationMark("L_CAT") + ":" + GetQuotationMark(itemClass.ToString()) + ",");
        sb.Append(GetQuotationMark("L_STAT") + ":" + GetQuotationMark(itemState.ToString()) + ",");
        if (itemState == GROWTHY_USERITEM_STATETYPE.EQUIP)
        {
            sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(UEGlobal.GetHostPlayerID().ToString()) + ",");
        }
        else
        {
            sb.Append(GetQuotationMark("L_CID") + ":" + GetQuotationMark(string.Empty) + ",");
        }
        sb.Append(GetQuotationMark("L_CNT") + ":" + 1);
        sb.Append("}]");
        UELogMan.LogError("UserCharItemInfo----------" + sb.ToString(), LoggerFile.LF_DEFAULT);
        return sb.ToString();
    }

    /// <summary>
    /// Object with no surrounding list; the four numeric counters come from the constructor
    /// snapshot and L_ULV is always empty.
    /// </summary>
    public string GetGrowthyUserInfoStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{");
        sb.Append(GetQuotationMark("L_SVR") + ":" + GetQuotationMark(mServerID.ToString()) + ",");
        sb.Append(GetQuotationMark("L_CDT") + ":" + GetQuotationMark(GetLocalTimeStr()) + ",");
        sb.Append(GetQuotationMark("L_NUM1") + ":" + mAccountVipLevel + ",");
        sb.Append(GetQuotationMark("L_MID") + ":" + GetQuotationMark(ProviderKey.ToString()) + ",");
        sb.Append(GetQuotationMark("L_ULV") + ":" + GetQuotationMark(string.Empty) + ",");
        sb.Append(GetQuotationMark("L_PCASH") + ":" + PCash + ",");
        sb.Append(GetQuotationMark("L_FCASH") + ":" + FCash + ",");
        sb.Append(GetQuotationMark("L_FRN") + ":" + FRN + ",");
        sb.Append(GetQuotationMark("L_LFRN") + ":" + LFRN);
        sb.Append("}");
        return sb.ToString();
    }

    /// <summary>
    /// Wraps the one-item list under an L_ITEM key, giving {"L_ITEM":[{...}]} in shape.
    /// </summary>
    public string GetGrowthyItemStr(GROWTHY_USERITEM_CLASS itemClass, GROWTHY_USERITEM_STATETYPE itemState, string itemID, string itemLevel)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{");
        sb.Append(GetQuotationMark("L_ITEM") + ":" + GetItemString(itemClass, itemState, itemID, itemLevel));
        sb.Append("}");
        return sb.ToString();
    }

    /// <summary>
    /// Wraps the character list under an L_CHAR key; when no player is loaded the result is an
    /// object whose L_CHAR list is empty.
    /// </summary>
    public string GetGrowthyCharStr(GROWTHY_USERCHAR_STAT state)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("{");
        sb.Append(GetQuotationMark("L_CHAR") + ":" + GetCharacterString(state));
        sb.Append("}");
        return sb.ToString();
    }
}
