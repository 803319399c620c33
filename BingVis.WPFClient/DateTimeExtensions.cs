/*
 * Rounds a DateTime down to its hour, half hour or quarter hour, stepping back a minute at a time
 * until the minute is allowed, then dropping seconds.
 */
using System;
using System.Linq;

namespace BingVis.WPFClient
{
	public static class DateTimeExtensions
	{
		public static DateTime GetQuarterHour(this DateTime time)
		{
			return DateTimeExtensions.GetLastMinute(time, 0, 15, 30, 45);
		}

		public static DateTime GetHalfHour(this DateTime time)
		{
			return DateTimeExtensions.GetLastMinute(time, 0, 30);
		}

		public static DateTime GetHour(this DateTime time)
		{
			return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, 0);
		}

		/// <summary>
		/// Recurses once per minute stepped back, so 10:37:20 with 0, 15, 30, 45 checks 37 down to
		/// 30 and returns 10:30:00.
		/// </summary>
		public static DateTime GetLastMinute(this DateTime time, params int[] mins)
		{
			if (mins.Contains(time.Minute))
			{
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, 0);
			}
			return DateTimeExtensions.GetLastMinute(time.AddMinutes(-1.0), mins);
		}
	}
}
