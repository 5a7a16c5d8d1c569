using System;
using UnityEngine;

#if USE_LUA
using LuaInterface;
#endif

//游戏中时间工具类
public class UETimeUtil
{
    private static DateTime _startTime = new DateTime(DateTime.Now.Ticks);
    private static int ONE_DAY_START_TIME = 5;

    public static uint GetMilliSecond()
    {
        return (uint)(DateTime.Now - _startTime).TotalMilliseconds;
    }

    public static int GetTime()
    {
        DateTime utcTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (int)(DateTime.UtcNow - utcTime).TotalSeconds;
    }

    public static string GetServerTimeInTen()
    {
        return UETimeUtil.GetTime(UETimeUtil.GetServDateTime()).ToString("f10");
    }

    public static int GetTime(DateTime dt)
    {
        DateTime utcTime = new DateTime(1970, 1, 1, 0, 0, 0, dt.Kind);
        return (int)(dt - utcTime).TotalSeconds;
    }

    public static DateTime MakeTime(int time, DateTimeKind kind = DateTimeKind.Unspecified)
    {
        DateTime basetime = new DateTime();
        if (kind == DateTimeKind.Utc)
        {
            basetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }
        else if (kind == DateTimeKind.Local)
        {
            basetime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        }
        else
        {
            basetime = new DateTime(1970, 1, 1, 0, 0, 0);
        }

        TimeSpan span = new TimeSpan(time * 10000000L);

        return basetime + span;
    }

    public static int GetTodayPassSeconds(bool startFrom5 = false)
    {
        if (UEGlobal.GetGame() != null)
        {
            return GetTotalSecondsInDay(UEGlobal.GetGame().GetServLocalTime(), startFrom5);
        }
        return 0;
    }

    public static int GetTotalSecondsInDay(DateTime dataTime, bool startFrom5 = false)
    {
        int hour = startFrom5 ? (dataTime.Hour - ONE_DAY_START_TIME + 24) % 24 : dataTime.Hour;
        return hour * 3600 + dataTime.Minute * 60 + dataTime.Second;
    }

    public static int GetOneDayTotalSeconds()
    {
        return 24 * 60 * 60;
    }

    public static int GetServDaysInMonth(bool startFrom5 = false)
    {
        return DateTime.DaysInMonth(GetServYear(startFrom5), GetServMonth(startFrom5));
    }

    public static DateTime GetServFirstDayInMonth(bool startFrom5 = false)
    {
        return new DateTime(GetServYear(startFrom5), GetServMonth(startFrom5), 1);
    }

    public static int GetServDay(bool startFrom5 = false)
    {
        return GetServLocalTime(startFrom5).Day;
    }

    public static DateTime GetServDateTime()
    {
		if( UEGlobal.GetGame() != null )
		{
        	return UEGlobal.GetGame().GetServLocalTime ();
		}
		return DateTime.MinValue;
    }

    public static int GetServMonth(bool startFrom5 = false)
    {
        return GetServLocalTime(startFrom5).Month;
    }

    public static int GetServYear(bool startFrom5 = false)
    {
        return GetServLocalTime(startFrom5).Year;
    }

    // 星期日为第7天，并不是0
    public static int GetServWeekDay(bool startFrom5 = false)
    {
        if (GetServLocalTime(startFrom5).DayOfWeek == DayOfWeek.Sunday)
            return 7;
        return (int)GetServLocalTime(startFrom5).DayOfWeek;
    }

    public static int GetServHour(bool startFrom5 = false)
    {
        return GetServLocalTime(startFrom5).Hour;
    }

    public static int GetServMinute(bool startFrom5 = false)
    {
        return GetServLocalTime(startFrom5).Minute;
    }

    public static int GetServSecond(bool startFrom5 = false)
    {
        return GetServLocalTime(startFrom5).Second;
    }

    public static int GetWeekdayTotalSeconds(WEEKDAY_TIME weekDayTime)
    {
        return (weekDayTime.hour * (60 * 60) + weekDayTime.minute * 60 + weekDayTime.second);
    }

    public static int GetWeekdayIntervalSeconds(WEEKDAY_TIME weekDayTime, DateTime date)
    {
        int weekday = (int)date.DayOfWeek;
        if (weekday == 0)
            weekday = 7;

        int diff = 0;

        if (weekDayTime.weekday > 0)
        {
            diff += (weekDayTime.weekday - weekday) * (60 * 60 * 24);
        }
        diff += (weekDayTime.hour - date.Hour) * (60 * 60);
        diff += (weekDayTime.minute - date.Minute) * 60;
        diff += weekDayTime.second - date.Second;

        return diff;
    }

    // 本地时间
    public static DateTime GetServLocalTime(bool startFrom5 = false)
    {
        DateTime servTime = DateTime.MinValue;
        if (UEGlobal.GetGame() != null)
        {
            DateTime curServTime = UEGlobal.GetGame().GetServLocalTime();
            if(startFrom5) {
                servTime = curServTime.AddHours(-ONE_DAY_START_TIME);
            }
            else
            {
                servTime = curServTime;
            }
		}
        return servTime;
    }

    // 是否在同一天
    public static bool InSameDay(int timeStamp1, int timeStamp2, bool startFrom5 = false)
    {
        // 没开启从 0 点开始，
        int day_begin_time = 0;
        if (startFrom5)
        {
            day_begin_time = ONE_DAY_START_TIME * (60 * 60);
        }

        DateTime dayStart1 = GetDayStartTime(timeStamp1, day_begin_time);
        DateTime dayStart2 = GetDayStartTime(timeStamp2, day_begin_time);

        return dayStart1.Equals(dayStart2);
    }

    // 是否是今天
    public static bool IsSameDayWithNow(int timeStamp,bool startFrom5=false)
    {
		if( UEGlobal.GetGame() != null )
		{
	        int nowTime = UEGlobal.GetGame().GetServGMTTime();
	        return InSameDay(timeStamp, nowTime, startFrom5);
		}
        return false;
    }

    public static DateTime GetDayStartTime(int timestamp, int day_begin_time)
    {
        DateTime dt = MakeTime(timestamp, DateTimeKind.Local);
        int passSeconds = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        if (passSeconds < day_begin_time)
        {
            dt =dt.AddDays(-1);
        }

        dt = dt.AddSeconds(-passSeconds);
        dt = dt.AddSeconds(day_begin_time);
        return dt;
    }
        
    // 是否在同一周
    public static bool InSameWeek(int timeStamp1, int timeStamp2, bool startFrom5 = false)
    {
        // 从周一 0 点开始，
        int week_begin_time = 60 * 60 * 24;
        if (startFrom5)
        {
            week_begin_time += ONE_DAY_START_TIME * (60 * 60);
        }

        DateTime weekStart1 = GetWeekStartTime(timeStamp1, week_begin_time);
        DateTime weekStart2 = GetWeekStartTime(timeStamp2, week_begin_time);

        return weekStart1.Equals(weekStart2);
    }

    public static DateTime GetWeekStartTime(int timestamp, int week_begin_time)
    {
        DateTime dt = MakeTime(timestamp, DateTimeKind.Local);
        int passSeconds = (int)dt.DayOfWeek * (60 * 60 * 24) + dt.Hour * 3600 + dt.Minute * 60 + dt.Second;

        if (passSeconds < week_begin_time)
        {
            dt = dt.AddDays(-7);
        }

        dt = dt.AddSeconds(-passSeconds);
        dt = dt.AddSeconds(week_begin_time);
        return dt;
    }

    // 是否在同一个月
    public static bool InSameMonth(int timeStamp1, int timeStamp2, bool startFrom5 = false)
    {
        // 每月从 1 日 0 点开始，
        int month_begin_time = 0;
        if (startFrom5)
        {
            month_begin_time += ONE_DAY_START_TIME * (60 * 60);
        }

        DateTime monthStart1 = GetMonthStartTime(timeStamp1, month_begin_time);
        DateTime monthStart2 = GetMonthStartTime(timeStamp2, month_begin_time);

        return monthStart1.Equals(monthStart2);
    }

    public static DateTime GetMonthStartTime(int timestamp, int month_begin_time)
    {
        DateTime dt = MakeTime(timestamp, DateTimeKind.Local);
        int passSeconds = (dt.Day - 1) * (60 * 60 * 24) + dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        if (passSeconds < month_begin_time)
        {
            dt = dt.AddMonths(-1);
        }

        dt = dt.AddSeconds(-passSeconds);
        dt = dt.AddSeconds(month_begin_time);
        return dt;
    }

    #region OpenTime
    public static bool InOpenTime(DateTime curDateTime, OPEN_TIME[] OpenTimes, ref int waitTime)
    {
        if (OpenTimes == null) return false;
        bool anyTimeOpen = true;
        bool nextMonth = (curDateTime.AddDays(1).Month != curDateTime.Month);
        waitTime = 0;
        for (int i = 0; i < OpenTimes.Length; ++i)
        {
            OPEN_TIME ot = OpenTimes[i];
            if (ot == null) continue;
            if (ot.open_time_type == (int)OPEN_TIME.OPEN_TIME_TYPE.TIME_NULL) continue;
            anyTimeOpen = false;
            int tmpWaitTime = 0;
            bool bInTime = false;
            switch ((OPEN_TIME.OPEN_TIME_TYPE)ot.open_time_type)
            {
                case OPEN_TIME.OPEN_TIME_TYPE.TIME_DATE:
                    {
                        bool bStart = ot.start.Before(curDateTime);
                        bool bEnd = ot.end.Before(curDateTime);
                        bInTime = bStart && !bEnd;
                        if (!bInTime)
                        {
                            DateTime beginTime = new DateTime(ot.start.year, ot.start.month, ot.start.day, ot.start.hour, ot.start.min, 0);
                            if (!bStart)
                            {
                                TimeSpan tiker = new TimeSpan(beginTime.Ticks - curDateTime.Ticks);
                                tmpWaitTime = (int)tiker.TotalSeconds;
                            }
                            else if (bEnd)
                            {
                                tmpWaitTime = 0;
                            }
                        }
                    }
                    break;
                case OPEN_TIME.OPEN_TIME_TYPE.TIME_DAY:
                    {
                        if (ot.end.hour < ot.start.hour || (ot.end.hour == ot.start.hour && ot.end.min < ot.start.min))
                        {
                            bInTime = ot.start.BeforePerDay(curDateTime) || ot.end.AfterPerDay(curDateTime);
                            if (!bInTime)
                            {
                                tmpWaitTime = (ot.start.hour - curDateTime.Hour) * 3600 + (ot.start.min - curDateTime.Minute) * 60 - curDateTime.Second;
                            }
                        }
                        else
                        {
                            bool bStart = ot.start.BeforePerDay(curDateTime);
                            bool bEnd = ot.end.BeforePerDay(curDateTime);
                            bInTime = bStart && !bEnd;
                            if (!bInTime)
                            {
                                if (!bStart)
                                {
                                    tmpWaitTime = (ot.start.hour - curDateTime.Hour) * 3600 + (ot.start.min - curDateTime.Minute) * 60 - curDateTime.Second;
                                }
                            }
                        }
                    }
                    break;
                case OPEN_TIME.OPEN_TIME_TYPE.TIME_MONTH:
                    {
                        bool bStart = ot.start.BeforePerMonth(curDateTime, nextMonth);
                        bool bEnd = ot.end.BeforePerMonth(curDateTime, nextMonth);
                        bInTime = bStart && !bEnd;
                        if (!bInTime)
                        {
                            if (!bStart)
                            {
                                tmpWaitTime = (ot.start.day - curDateTime.Day) * 3600 * 24 + (ot.start.hour - curDateTime.Hour) * 3600 + (ot.start.min - curDateTime.Minute) * 60 - curDateTime.Second;
                            }
                            else if (bEnd)
                            {
                                int curdays = DateTime.DaysInMonth(curDateTime.Year, curDateTime.Month);
                                tmpWaitTime = (curdays + ot.start.day - curDateTime.Day) * 3600 * 24 + (ot.start.hour - curDateTime.Hour) * 3600 + (ot.start.min - curDateTime.Minute) * 60 - curDateTime.Second;
                            }
                        }
                    }
                    break;
                case OPEN_TIME.OPEN_TIME_TYPE.TIME_WEEK:
                    {
                        bool bStart = ot.start.BeforePerWeek(curDateTime);
                        bool bEnd = ot.end.BeforePerWeek(curDateTime);
                        bInTime = bStart && !bEnd;
                        if (!bInTime)
                        {
                            if (!bStart)
                            {
                                tmpWaitTime = (ot.start.wday - OPEN_TIME.week_map[(int)curDateTime.DayOfWeek]) * 3600 * 24 + (ot.start.hour - curDateTime.Hour) * 3600 + (ot.start.min - curDateTime.Minute) * 60 - curDateTime.Second;
                            }
                            else if (bEnd)
                            {
                                tmpWaitTime = (7 + ot.start.wday - OPEN_TIME.week_map[(int)curDateTime.DayOfWeek]) * 3600 * 24 + (ot.start.hour - curDateTime.Hour) * 3600 + (ot.start.min - curDateTime.Minute) * 60 - curDateTime.Second;
                            }
                        }
                    }
                    break;

            }
            if (bInTime)
            {
                return true;
            }
            if (waitTime == 0)
            {
                if (tmpWaitTime > 0)
                {
                    waitTime = tmpWaitTime;
                }
            }
            else
            {
                if (waitTime > tmpWaitTime)
                {
                    waitTime = tmpWaitTime;
                }
            }
        }
        if (anyTimeOpen)
        {
            return true;
        }
        return false;
    }
    #endregion
}
