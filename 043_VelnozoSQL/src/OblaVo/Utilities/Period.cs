using System;
using System.Collections.Generic;
using DateTimeRange = Velnozo.SQL.DateTimeRange;

namespace OblaVo.Utilities
{
	/// <summary>
	/// A date period relative to now (Yesterday, This Month, Last N Days...), as a condition
	/// value. Value is one of the flags below; ValueA and ValueB are the day counts of the eras.
	/// Weeks start on FirstDayOfWeek (1 = Monday).
	/// </summary>
	[Serializable]
	public class Period
	{
		public const int None = 0;
		public const int Yesterday = 1;
		public const int Today = 2;
		public const int Tomorrow = 4;
		public const int LastWeek = 8;
		public const int ThisWeek = 16;
		public const int NextWeek = 32;
		public const int LastMonth = 64;
		public const int ThisMonth = 128;
		public const int NextMonth = 256;
		public const int LastQuarter = 512;
		public const int ThisQuarter = 1024;
		public const int NextQuarter = 2048;
		public const int LastYear = 4096;
		public const int ThisYear = 8192;
		public const int NextYear = 16384;
		public const int LastEra = 32768;
		public const int ThisEra = 65536;
		public const int NextEra = 131072;
		public const int AnyTime = 262144;

		public static byte FirstDayOfWeek = 1;

		// For the XML serializer, which stores periods inside saved conditions.
		public Period() { }

		public Period(int value, int valueA = 0, int valueB = 0)
		{
			Value = value;
			ValueA = valueA;
			ValueB = valueB;
		}

		public int Value { get; set; }
		public int ValueA { get; set; }
		public int ValueB { get; set; }

		public DateTimeRange GetDateRange(DateTime now)
		{
			switch (Value)
			{
				case Yesterday: return GetDay(now, -1);
				case Today: return GetDay(now, 0);
				case Tomorrow: return GetDay(now, 1);
				case LastWeek: return GetWeek(now, -1);
				case ThisWeek: return GetWeek(now, 0);
				case NextWeek: return GetWeek(now, 1);
				case LastMonth: return GetMonth(now, -1);
				case ThisMonth: return GetMonth(now, 0);
				case NextMonth: return GetMonth(now, 1);
				case LastQuarter: return GetQuarter(now, -1);
				case ThisQuarter: return GetQuarter(now, 0);
				case NextQuarter: return GetQuarter(now, 1);
				case LastYear: return GetYear(now, -1);
				case ThisYear: return GetYear(now, 0);
				case NextYear: return GetYear(now, 1);
				case LastEra: return GetDates(now.AddDays(-ValueA), now);
				case ThisEra: return GetDates(now.AddDays(-ValueA), now.AddDays(ValueB));
				case NextEra: return GetDates(now, now.AddDays(ValueA));
			}
			return GetDates(DateTime.MinValue, DateTime.MaxValue);
		}

		/// <summary>
		/// Calendar periods defined in the database (period years) are looked up by the period
		/// item ID held in ValueA; other periods are computed from now.
		/// </summary>
		public DateTimeRange GetDateRange(DateTime now, Dictionary<int, DateTimeRange> periodRanges)
		{
			DateTimeRange range;
			if (periodRanges != null && periodRanges.TryGetValue(ValueA, out range))
				return range;
			return GetDateRange(now);
		}

		public static DateTimeRange GetDay(DateTime now)
		{
			return GetDay(now, 0);
		}

		private static DateTimeRange GetDay(DateTime now, int days)
		{
			now = now.AddDays(days);
			return GetDates(now, now);
		}

		private static DateTimeRange GetWeek(DateTime now, int weeks)
		{
			now = now.AddDays(7 * weeks - ((int)now.DayOfWeek + 7 - FirstDayOfWeek) % 7);
			return GetDates(now, now.AddDays(6));
		}

		private static DateTimeRange GetMonth(DateTime now, int months)
		{
			var first = new DateTime(now.Year, now.Month, 1).AddMonths(months);
			return new DateTimeRange(first, first.AddMonths(1).AddDays(-1));
		}

		private static DateTimeRange GetQuarter(DateTime now, int quarters)
		{
			var first = new DateTime(now.Year, 3 * ((now.Month - 1) / 3) + 1, 1).AddMonths(3 * quarters);
			return new DateTimeRange(first, first.AddMonths(3).AddDays(-1));
		}

		private static DateTimeRange GetYear(DateTime now, int years)
		{
			var year = now.Year + years;
			return new DateTimeRange(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
		}

		/// <summary>
		/// Whole days: the times of day are dropped.
		/// </summary>
		private static DateTimeRange GetDates(DateTime start, DateTime end)
		{
			return new DateTimeRange(start.Date, end.Date);
		}
	}
}
