using System;
using System.IO;

/// <summary>
/// A time in the week: weekday 1 (Monday) to 7 (Sunday), or 0 for every day.
/// </summary>
public class WEEKDAY_TIME
{
	public int weekday;
	public int hour;
	public int minute;
	public int second;

	public void load_data(BinaryReader br)
	{
		weekday = br.ReadInt32();
		hour = br.ReadInt32();
		minute = br.ReadInt32();
		second = br.ReadInt32();
	}

	/// <summary>
	/// True once now has reached this time in the current week (or the current day when weekday
	/// is 0).
	/// </summary>
	public bool TimeIsOver(DateTime now)
	{
		int nowWeekday = (int)now.DayOfWeek;
		if (nowWeekday == 0)
			nowWeekday = 7;

		int nowSec = now.Hour * 3600 + now.Minute * 60 + now.Second;
		int thisSec = hour * 3600 + minute * 60 + second;
		if (weekday > 0)
		{
			nowSec += (nowWeekday - 1) * 24 * 3600;
			thisSec += (weekday - 1) * 24 * 3600;
		}
		return nowSec >= thisSec;
	}
}
