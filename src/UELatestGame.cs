/*
 * Keeps a cached flag saying whether any shown news entry covers the server's current local time.
 * The flag is set at Init and refreshed from Tick once per check period.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game's news (what's new): whether any news is on at the server's time.
/// </summary>
public class UELatestGame
{
    private const uint CHECK_PERIOD = 60 * 1000;    // ms between checks

    private UECounter mCntCheck = new UECounter();
    private bool mHasNews = false;

    public bool Init()
    {
        mCntCheck.period = CHECK_PERIOD;
        mCntCheck.Reset(false);
        // Checked at once so the flag is valid before the first period ends.
        mHasNews = CheckNews();
        return true;
    }

    public void Tick(uint deltime)
    {
        // With CHECK_PERIOD at 60 * 1000, this rechecks once per 60000 ms of accumulated deltime.
        if (mCntCheck.IncCounter(deltime))
        {
            mCntCheck.Reset(false);
            mHasNews = CheckNews();
        }
    }

    public void Release()
    {
        mHasNews = false;
    }

    public bool DoesAllNewsDisplay()
    {
        return mHasNews;
    }

    private bool CheckNews()
    {
        List<UIDataWhatsNew> lstNews = UIDataUtil.GetLstWhatsNew();
        if (lstNews == null || UEGlobal.GetGame() == null)
        {
            return false;
        }
        DateTime now = UEGlobal.GetGame().GetServLocalTime();
        for (int i = 0; i < lstNews.Count; i++)
        {
            UIDataWhatsNew news = lstNews[i];
            // Both ends of the window count: an entry ending exactly at now still counts.
            if (news != null && news.isshow && news.BeginDateTime <= now && now <= news.EndDateTime)
            {
                return true;
            }
        }
        return false;
    }
}
