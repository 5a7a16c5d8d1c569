using System;
using System.IO;

/// <summary>
/// When something is open: from start to end on given dates, every day, every week or every
/// month, as the config record reads it.
/// </summary>
public class OPEN_TIME
{
    public enum OPEN_TIME_TYPE
    {
        TIME_NULL = 0,      // no limit
        TIME_DATE = 1,      // from one date to another
        TIME_DAY = 2,       // the same hours every day
        TIME_WEEK = 3,      // the same days of every week
        TIME_MONTH = 4,     // the same days of every month
    }

    // DayOfWeek (Sunday 0) -> wday of the config (Monday 1 .. Sunday 7)
    public static readonly int[] week_map = new int[] { 7, 1, 2, 3, 4, 5, 6 };

    // a point in time; the type of the record says which fields count
    public class TIME_POINT
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int min;
        public int wday;

        public void load_data(BinaryReader br)
        {
            year = br.ReadInt32();
            month = br.ReadInt32();
            day = br.ReadInt32();
            hour = br.ReadInt32();
            min = br.ReadInt32();
            wday = br.ReadInt32();
        }

        // the date has come by cur
        public bool Before(DateTime cur)
        {
            DateTime point = new DateTime(year, month, day, hour, min, 0);
            return point <= cur;
        }

        // the time of day has come by cur's time of day
        public bool BeforePerDay(DateTime cur)
        {
            return hour * 60 + min <= cur.Hour * 60 + cur.Minute;
        }

        public bool AfterPerDay(DateTime cur)
        {
            return hour * 60 + min > cur.Hour * 60 + cur.Minute;
        }

        // on the last day of a month, a day past its end counts as that last day
        public bool BeforePerMonth(DateTime cur, bool nextMonth)
        {
            int d = (nextMonth && day > cur.Day) ? cur.Day : day;
            return (d * 24 + hour) * 60 + min <= (cur.Day * 24 + cur.Hour) * 60 + cur.Minute;
        }

        public bool BeforePerWeek(DateTime cur)
        {
            int curWday = week_map[(int)cur.DayOfWeek];
            return (wday * 24 + hour) * 60 + min <= (curWday * 24 + cur.Hour) * 60 + cur.Minute;
        }
    }

    public int open_time_type;
    public TIME_POINT start = new TIME_POINT();
    public TIME_POINT end = new TIME_POINT();

    public void load_data(BinaryReader br)
    {
        open_time_type = br.ReadInt32();
        start.load_data(br);
        end.load_data(br);
    }
}
