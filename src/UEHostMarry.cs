using UnityEngine;
using GNET.Rpcdata;

/// <summary>
/// The host's marriage: the couple record the server sends (CoupleMember), the marriage level
/// (the couple's intimacy, 1 to the number of stages of the marriage table), the wedding kind,
/// and whether an engagement may be offered. It watches the pending engagement removal and
/// divorce and redraws the marriage panel when one comes due.
/// </summary>
public class UEHostMarry
{
    CoupleMember mCoupleInfo = null;
    float mCheckTime = 0;

    public CoupleMember CoupleInfo
    {
        get { return mCoupleInfo; }
    }

    public void SetCoupleInfo(CoupleMember info)
    {
        mCoupleInfo = info;
    }

    bool IsMarried()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        return host != null && mCoupleInfo != null
            && (host.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED || host.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);
    }

    public int GetCurMarryLv()
    {
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (!IsMarried() || config == null)
        {
            return 0;
        }
        return Mathf.Clamp(mCoupleInfo.intimacy, 1, config.stages.Length);
    }

    // Seconds of the progress bar before the host goes to the partner, by the marriage level.
    public float GetCurMarryTransProgressSec()
    {
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        int lv = GetCurMarryLv();
        if (config == null || lv <= 0 || config.stages[lv - 1] == null)
        {
            return 0;
        }
        return config.stages[lv - 1].arrive_progress_sec;
    }

    public string GetHostWedTypeName()
    {
        if (mCoupleInfo == null)
        {
            return string.Empty;
        }
        return UEGlobal.GetString("MARRY_WEDDING_TYPE_" + mCoupleInfo.wedding_index);
    }

    // Marriage operations are refused on the central server.
    public bool CanDoMarryOp(bool showTip)
    {
        if (UEGlobal.IsServerCentral())
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        return true;
    }

    // An engagement may be offered to this player: both single, of the two genders, the host old
    // enough.
    public bool CanShowEngaged(long targetID, bool showTip)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEElsePlayer target = UEGlobal.GetElsePlayer(targetID);
        MARRIED_CONFIG config = UEDataUtil.GetMarryConfig();
        if (host == null || target == null || config == null)
        {
            return false;
        }
        string error = null;
        if (host.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE)
        {
            error = "MARRY_HOST_NOT_SINGLE";
        }
        else if (target.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE)
        {
            error = "MARRY_TARGET_NOT_SINGLE";
        }
        else if (host.Gender == target.Gender)
        {
            error = "MARRY_SAME_GENDER";
        }
        else if (host.Level < config.engage_role_lv || target.Level < config.engage_role_lv)
        {
            error = "MARRY_LEVEL_LOW";
        }
        if (error != null)
        {
            if (showTip)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString(error), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        return true;
    }

    public void Tick(float delTime)
    {
        mCheckTime += delTime;
        if (mCheckTime < 1.0f || mCoupleInfo == null)
        {
            return;
        }
        mCheckTime = 0;
        long now = UETimeUtil.GetTime();
        bool due = false;
        if (mCoupleInfo.remove_eng_timeout > 0 && mCoupleInfo.remove_eng_timeout <= now)
        {
            mCoupleInfo.remove_eng_timeout = 0;
            due = true;
        }
        if (mCoupleInfo.divorce_timeout > 0 && mCoupleInfo.divorce_timeout <= now)
        {
            mCoupleInfo.divorce_timeout = 0;
            due = true;
        }
        if (due)
        {
            DlgHostMarryInfo dlg = UEGlobal.GetUIMan().GetDialog<DlgHostMarryInfo>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.RefreshUI();
            }
        }
    }
}
