using System;
using UnityEngine;

/// <summary>
/// The 3v3 arena: its queue on the match platform, the host's arena state and win/loss counts
/// that UEGSS2CArenaInfo sends, and whether the arena is open now (the arena table's weekly open
/// times).
/// </summary>
public class UEArenaMan : UETeamPlatformBaseMan
{
    // The host's arena state as the server numbers it.
    public enum ArenaState
    {
        Null = 0,           // not queued
        Registered = 1,     // in the queue
        Matched = 2,        // a match is offered
        Fighting = 3,       // in an arena fight
    }

    ArenaState mArenaState = ArenaState.Null;

    public int TodayWinNum { get; set; }
    public int TodayFailNum { get; set; }
    public int WeekWinNum { get; set; }
    public int WeekFailNum { get; set; }
    public int ResetTimes { get; set; }

    public UEArenaMan()
        : base(UETeamPlatformBaseMan.PlatformType.ARENA_INSTANCE)
    {
    }

    public void SetArenaStatus(int status)
    {
        mArenaState = (ArenaState)status;
    }

    public ArenaState GetArenaState()
    {
        return mArenaState;
    }

    public override void ClearAllInfo()
    {
        base.ClearAllInfo();
        mArenaState = ArenaState.Null;
    }

    // Inside one of the arena's weekly open spans; showTip tells the player when it isn't.
    public bool ArenaTimeOpen(bool showTip)
    {
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config == null)
        {
            return false;
        }
        DateTime now = UETimeUtil.GetServDateTime();
        for (int i = 0; i < config.openTimes.Length; i++)
        {
            if (config.openTimes[i].start == null || config.openTimes[i].end == null)
            {
                continue;
            }
            if (UETimeUtil.GetWeekdayIntervalSeconds(config.openTimes[i].start, now) <= 0
                && UETimeUtil.GetWeekdayIntervalSeconds(config.openTimes[i].end, now) > 0)
            {
                return true;
            }
        }
        if (showTip)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_NOT_OPEN_TIME"), DlgTipMan.MessageType.ERROR);
        }
        return false;
    }
}
