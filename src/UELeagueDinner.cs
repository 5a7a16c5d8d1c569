using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The league dinner (banquet) as a league activity: the span of today's sitting from the activity
/// table and the exp task it feeds. A push that arrives before the map is known asks to walk
/// there once it is (IsWaitingNav).
/// </summary>
public class UELeagueDinner : UELeagueActivityBase
{
    // Set when the host chose to go before the dinner's place was known.
    public static bool IsWaitingNav { get; set; }

    public UELeagueDinner(UELeagueActivityMan.LeagueActivityType type)
        : base(type)
    {
    }

    // A dinner command restarts its countdown from the sitting now running.
    public override void SetCmd(UEGSCmd gsCmd)
    {
        mTotalSeconds = InitTotalSeconds();
        mEndTimeSeconds = InitEndTimeSeconds();
        mAddedTickTime = 0;
    }

    // The sitting of today that ends next: its index in the start and end lists, -1 for none.
    static int GetCurSitting()
    {
        List<WEEKDAY_TIME> starts = UELeagueActivityMan.GetLeagueDinnerStartTime();
        List<WEEKDAY_TIME> ends = UELeagueActivityMan.GetLeagueDinnerEndTime();
        int passed = UETimeUtil.GetTodayPassSeconds();
        int today = UETimeUtil.GetServWeekDay();
        int count = Mathf.Min(starts.Count, ends.Count);
        for (int i = 0; i < count; i++)
        {
            if (starts[i].weekday != 0 && starts[i].weekday != today)
            {
                continue;
            }
            if (UETimeUtil.GetWeekdayTotalSeconds(ends[i]) > passed)
            {
                return i;
            }
        }
        return -1;
    }

    protected override int InitTotalSeconds()
    {
        int i = GetCurSitting();
        if (i < 0)
        {
            return 0;
        }
        return UETimeUtil.GetWeekdayTotalSeconds(UELeagueActivityMan.GetLeagueDinnerEndTime()[i])
            - UETimeUtil.GetWeekdayTotalSeconds(UELeagueActivityMan.GetLeagueDinnerStartTime()[i]);
    }

    protected override int InitEndTimeSeconds()
    {
        int i = GetCurSitting();
        return i < 0 ? 0 : UETimeUtil.GetWeekdayTotalSeconds(UELeagueActivityMan.GetLeagueDinnerEndTime()[i]);
    }

    public override uint GetRelateTaskID()
    {
        return UELeagueActivityMan.GetLeagueRelateTaskID(mType);
    }

    // The dinner lists no players.
    public override long GetSelfID()
    {
        return -1;
    }

    public override string GetDlgName()
    {
        return "DlgLeagueDinner";
    }

    public override string GetPushDlgName()
    {
        return "DlgLeagueDinnerPush";
    }
}
