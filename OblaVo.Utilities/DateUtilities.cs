using System;

namespace OblaVo.Utilities
{
	public static class DateUtilities
	{
		/// <summary>
		/// A value with a time of day is overdue once that moment has passed; a date-only value
		/// once its day has passed, so a date of today is not overdue until tomorrow.
		/// </summary>
		public static bool DateIsOverdue(DateTime date)
		{
			if (date.TimeOfDay.Ticks > 0)
				return date < DateTime.Now;
			return date < DateTime.Today;
		}
	}
}
