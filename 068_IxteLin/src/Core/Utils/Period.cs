/*
 * Describes relative calendar periods as single-bit codes, such as yesterday, this week, last
 * quarter or the last N days, plus up to two day counts. It turns them into inclusive date ranges
 * for a given now, and into localized captions. GetDateRange dispatches on the code to day, week,
 * month, quarter, year or era helpers, and each of these ends in GetLimits building a
 * DateTimeRange from midnight dates. Captions come from GetFormat, which maps the code's bit
 * position to a resource key, and Say fills the day counts into that format. The named instances
 * and the Lexicon table are created lazily in static fields.
 */
using System;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace IxteLin.Core.Utils
{
	public class Period
    {
		#region Static period properties

        /// <summary>
        /// Each code is its own power of two, so codes can be OR-ed into masks. The bit position,
        /// from Yesterday at bit 0 to AnyTime at bit 18, is also the index into mPeriods used by
        /// GetFormat.
        /// </summary>
        public const int None = 0;
        public const int Yesterday = 1;
		public const int Today     = 2;
		public const int Tomorrow  = 4;
		public const int LastWeek  = 8;
		public const int ThisWeek  = 16;
		public const int NextWeek  = 32;
		public const int LastMonth = 64;
		public const int ThisMonth = 128;
		public const int NextMonth = 256;
		public const int LastQuarter = 512;
		public const int ThisQuarter = 1024;
		public const int NextQuarter = 2048;
		public const int LastYear  = 4096;
		public const int ThisYear  = 8192;
		public const int NextYear  = 16384;
        public const int LastEra   = 32768;
        public const int ThisEra   = 65536;
        public const int NextEra   = 131072;
        public const int AnyTime   = 262144;

        /// <summary>
        /// These masks group the codes by unit. GetDateRange tests for equality, so a mask such as
        /// Days falls to its default branch and gives the unbounded range.
        /// </summary>
        public const int Days    = Today     | Yesterday | Tomorrow;
        public const int Weeks   = LastWeek  | ThisWeek  | NextWeek;
        public const int Months  = LastMonth | ThisMonth | NextMonth;
        public const int Quarters = LastQuarter | ThisQuarter | NextQuarter;
        public const int Years    = LastYear  | ThisYear  | NextYear;
        public const int Eras     = LastEra   | ThisEra   | NextEra;

        /// <summary>
        /// Each of these takes one code per unit. For example, Past = 1|8|64|512|4096|32768 =
        /// 37449.
        /// </summary>
        public const int Past    = Yesterday | LastWeek | LastMonth | LastQuarter | LastYear | LastEra;
        public const int Present = Today     | ThisWeek | ThisMonth | ThisQuarter | ThisYear | ThisEra;
        public const int Future  = Tomorrow  | NextWeek | NextMonth | NextQuarter | NextYear | NextEra;

        /// <summary>
        /// All covers every bit from 0 to 18, which is 524287. GetFormat stops scanning at the
        /// first bit outside it.
        /// </summary>
        public const int All     = Past | Present | Future | AnyTime; 
        
        #endregion

        #region Static members

        /// <summary>
        /// Resource strings keyed by the English entries of mPeriods, filled once by the Lexicon
        /// property.
        /// </summary>
        static Hashtable mLexicon;

		/// <summary>
		/// Backing fields for the lazily created named periods further down; the era codes have
		/// none.
		/// </summary>
		static Period mAny;
		static Period mYesterday;
		static Period mToday;
		static Period mTomorrow;
		static Period mLastWeek;
		static Period mThisWeek;
		static Period mNextWeek;
		static Period mLastMonth;
		static Period mThisMonth;
		static Period mNextMonth;
		static Period mLastQuarter;
		static Period mThisQuarter;
		static Period mNextQuarter;
		static Period mLastYear;
		static Period mThisYear;
		static Period mNextYear;

        /// <summary>
        /// Ordered by the bit position of the codes above, which must stay in step with this list.
        /// The {0} and {1} placeholders in the era entries receive ValueA and ValueB in Say.
        /// </summary>
        static string[] mPeriods = new string[] { "Yesterday", "Today", "Tomorrow", "Last Week", "This Week", "Next Week",
                                                  "Last Month", "This Month", "Next Month", "Last Quarter", "This Quarter", "Next Quarter",
                                                  "Last Year", "This Year", "Next Year", "Last {0} Days", "Last {0} or Next {1} Days", "Next {0} Days", "Any" };

        /// <summary>
        /// Compared with System.DayOfWeek numbering, where Sunday is 0, so 1 starts weeks on
        /// Monday. As a public static field, any change affects every later GetWeek call.
        /// </summary>
        public static byte FirstDayOfWeek = 1;

        #endregion

        #region Private member vars

        /// <summary>
        /// mValue holds one period code. mValueA and mValueB are day counts that only the era codes
        /// read: days back and days ahead for ThisEra, and a single count for LastEra and NextEra.
        /// </summary>
        private int mValue;
        private int mValueA;
        private int mValueB;

        #endregion

        #region Constructor
        
        public Period() : this(None) {}
        
        public Period(int value) : this(value, 0) {}

        public Period(int value, int valueA) : this(value, valueA, 0) {}

        public Period(int value, int valueA, int valueB)
        {
            this.mValue = value;
            this.mValueA = valueA;
            this.mValueB = valueB;
        }
        #endregion

        #region DateTimeRange methods
        
        public DateTimeRange GetDateRange(DateTime now)
		{
			return GetDateRange(now, Value, ValueA, ValueB);		
		}

		/// <summary>
		/// Switches on exact single codes. None, AnyTime, masks and unknown values all fall to
		/// DateTime.MinValue through DateTime.MaxValue. For example, ThisEra with ValueA 3 and
		/// ValueB 2 on 10 June gives 7 to 12 June.
		/// </summary>
		public static DateTimeRange GetDateRange(DateTime now, int Value, int ValueA, int ValueB)
		{
			switch (Value)
			{
                case Yesterday:
					return GetDay(now, -1);
				case Today:
					return GetDay(now, 0);
				case Tomorrow:
					return GetDay(now, 1);
				case LastWeek:
					return GetWeek(now, -1);
				case ThisWeek:
					return GetWeek(now, 0);
				case NextWeek:
					return GetWeek(now, 1);
				case LastMonth:
					return GetMonth(now, -1);
				case ThisMonth:
					return GetMonth(now, 0);
				case NextMonth:
					return GetMonth(now, 1);
                case LastQuarter:
                    return GetQuarter(now, -1);
                case ThisQuarter:
                    return GetQuarter(now, 0);
                case NextQuarter:
                    return GetQuarter(now, 1);
				case LastYear:
					return GetYear(now, -1);
				case ThisYear:
					return GetYear(now, 0);
				case NextYear:
					return GetYear(now, 1);
                case LastEra:
                    return GetEra(now, -ValueA, 0);
                case ThisEra:
                    return GetEra(now, -ValueA, ValueB);
                case NextEra:
                    return GetEra(now, 0, ValueA);
				default:
					return GetDates(DateTime.MinValue, DateTime.MaxValue);
			}
		}

		public static DateTimeRange GetDay(DateTime now)
		{
			return GetDay(now, 0);
		}

		/// <summary>
		/// Shifts now by d days and uses it for both ends. Because GetDates drops the time, Start
		/// and End are the same midnight.
		/// </summary>
		public static DateTimeRange GetDay(DateTime now, int d)
		{
			now = now.AddDays(d);
			return GetDates(now, now);
		}

		public static DateTimeRange GetWeek(DateTime now)
		{
			return GetWeek(now, 0);
		}

        public static DateTimeRange GetWeek(DateTime now, int w)
        {
            // Steps back to the first day of the week, then moves w whole weeks. With
            // FirstDayOfWeek 1, a Wednesday (3) gives (3+7-1)%7 = 2 days back to Monday, and a
            // Sunday (0) gives 6. The +7 keeps the operand non-negative when the day number is
            // below FirstDayOfWeek.
            now = now.AddDays(7 * w - ((int)now.DayOfWeek + 7 - FirstDayOfWeek) % 7);
            return GetDates(now, now.AddDays(6));
        }

		public static DateTimeRange GetMonth(DateTime now)
		{
			return GetMonth(now, 0);
		}

        public static DateTimeRange GetMonth(DateTime now, int m)
        {
            int year;
            // GetMonthYear carries across year ends, so m is always between 1 and 12 and
            // DaysInMonth gets a valid month.
            m = GetMonthYear(now, m, out year);
            return GetLimits(year, m, 1, System.DateTime.DaysInMonth(year, m));
        }

        public static DateTimeRange GetQuarter(DateTime now)
        {
            return GetQuarter(now, 0);
        }

        public static DateTimeRange GetQuarter(DateTime now, int q)
        {
            int year;
            int m = GetMonthYear(now, 3 * q, out year);
            // Snaps the shifted month to the first month of its quarter. May (5) gives 3*(4/3)+1 =
            // 4, so the range is 1 April to 30 June. From February 2024 with q = -1, the shift
            // lands on November 2023, which gives 1 October to 31 December 2023.
            m = 3 * ((m - 1) / 3) + 1;
            return GetLimits(year, m, 1, m + 2, System.DateTime.DaysInMonth(year, m + 2));
        }

		public static DateTimeRange GetYear(DateTime now)
		{
			return GetYear(now, 0);
		}

		public static DateTimeRange GetYear(DateTime now, int y)
		{
			int year = now.Year + y;
			// Always runs from 1 January to 31 December of the shifted year.
			return GetLimits(year, 1, 1, 12, System.DateTime.DaysInMonth(year, 12));
		}

        public static DateTimeRange GetEra(DateTime now, int d1, int d2)
        {
            // d1 and d2 are day offsets from now, so a negative d1 looks back. AddDays throws if
            // the result passes DateTime's limits.
            return GetDates(now.AddDays(d1), now.AddDays(d2));
        }

		/// <summary>
		/// Keeps only the calendar date of each end and drops the time of day.
		/// </summary>
		private static DateTimeRange GetDates(DateTime start, DateTime end)
		{
			return GetLimits(start.Year, start.Month, start.Day, end.Year, end.Month, end.Day);
		}

        private static DateTimeRange GetLimits(int y, int m, int d1, int d2)
        {
            return GetLimits(y, m, d1, m, d2);
        }

        private static DateTimeRange GetLimits(int y, int m1, int d1, int m2, int d2)
        {
            return GetLimits(y, m1, d1, y, m2, d2);
        }

		private static DateTimeRange GetLimits(int y1, int m1, int d1, int y2, int m2, int d2)
		{
			// Both ends are built at midnight. DateTime's constructor throws on an invalid date
			// such as 30 February.
			return new DateTimeRange(new DateTime(y1, m1, d1), new DateTime(y2, m2, d2));
		}
        
        private static int GetMonthYear(DateTime now, int months, out int year)
        {
            // Counts months on a zero-based scale so that one DivRem yields both the year and the
            // month. For January 2024 minus one month, 12*2024+1-1-1 = 24287, which gives year
            // 2023 with remainder 11, returned as month 12.
            int m0 = 12 * now.Year + now.Month + months - 1;
            year = Math.DivRem(m0, 12, out m0);
            return ++m0;
        }
        #endregion

        #region Interface members

        public int ImageIndex
        {
            get { return -1; }
        }
        
        #endregion

        #region Includes methods

		public bool Includes(DateTime now, DateTime t)
		{
			// Rebuilds the range on every call from the given now and this instance's three
			// values.
			return GetDateRange(now).Includes(t);
		}

		public static bool Includes(DateTime now, int Value, int ValueA, int ValueB, DateTime t)
		{
			return GetDateRange(now, Value, ValueA, ValueB).Includes(t);
		}

        #endregion

        #region Caption methods

        public string Caption
        {
            get { return Say(Value, ValueA, ValueB); }
        }

        public string Format
        {
            get { return GetFormat(Value); }
        }

		public static string GetFormat(int value)
		{
			int index = 0;
			// Counts the clear low bits before the first set one, and stops once i leaves All.
			// ThisWeek (16) gives index 4, "This Week", and ThisEra gives 16. None never matches,
			// so it reaches 19 and gets an empty string. When several bits are set, the lowest one
			// wins.
			for (int i = 1; (i & All) != 0 && (i & value) == 0; i <<= 1)
				++index;
			if (index >= mPeriods.Length)
				return String.Empty;
			// Returns the localized text from Lexicon rather than the English key. A key with no
			// resource gives null.
			return (String)Lexicon[mPeriods[index]];
		}

        public static string Say(int value)
        {
            return Say(value, 0);
        }

        public static string Say(int value, int valueA)
        {
            return Say(value, valueA, 0);
        }

		public static string Say(int value, int valueA, int valueB)
		{
			// Fills {0} with valueA and {1} with valueB in the format from GetFormat. Formats
			// without placeholders ignore both counts.
			return String.Format(GetFormat(value), valueA, valueB);
		}

        private static Hashtable Lexicon
        {
            get
            {
                // Built once on first use from the OblaVo.Utilities.Period resources in this
                // assembly, with one lookup per mPeriods entry in the current UI culture. Later
                // changes of culture do not reload it.
                if (mLexicon == null)
                {
                    mLexicon = new Hashtable();
                    ResourceManager manager = new ResourceManager("OblaVo.Utilities.Period", Assembly.GetExecutingAssembly());
                    foreach (string period in mPeriods)
                        mLexicon[period] = manager.GetString(period);
                    manager = null;
                }
                return mLexicon;
            }
        }
        
        #endregion

        #region Period Static properties

        public static Period Any
		{
			get
			{
				// Each named period is created on first access, and the same instance is returned
				// afterwards. Value, ValueA and ValueB are settable, so changing that instance
				// changes what every later caller of the property receives.
				if (mAny == null)
					mAny = new Period(AnyTime);
				return mAny;
			}
		}

		public static Period YESTERDAY
		{
			get
			{
				if (mYesterday == null)
					mYesterday = new Period(Yesterday);
				return mYesterday;
			}
		}

		public static Period TODAY
		{
			get
			{
				if (mToday == null)
					mToday = new Period(Today);
				return mToday;
			}
		}

		public static Period TOMORROW
		{
			get
			{
				if (mTomorrow == null)
					mTomorrow = new Period(Tomorrow);
				return mTomorrow;
			}
		}

		public static Period LASTWEEK
		{
			get
			{
				if (mLastWeek == null)
					mLastWeek = new Period(LastWeek);
				return mLastWeek;
			}
		}

		public static Period THISWEEK
		{
			get
			{
				if (mThisWeek == null)
					mThisWeek = new Period(ThisWeek);
				return mThisWeek;
			}
		}

		public static Period NEXTWEEK
		{
			get
			{
				if (mNextWeek == null)
					mNextWeek = new Period(NextWeek);
				return mNextWeek;
			}
		}

		public static Period LASTMONTH
		{
			get
			{
				if (mLastMonth == null)
					mLastMonth = new Period(LastMonth);
				return mLastMonth;
			}
		}

		public static Period THISMONTH
		{
			get
			{
				if (mThisMonth == null)
					mThisMonth = new Period(ThisMonth);
				return mThisMonth;
			}
		}

		public static Period NEXTMONTH
		{
			get
			{
				if (mNextMonth == null)
					mNextMonth = new Period(NextMonth);
				return mNextMonth;
			}
		}

        public static Period LASTQUARTER
        {
            get
            {
                if (mLastQuarter == null)
                    mLastQuarter = new Period(LastQuarter);
                return mLastQuarter;
            }
        }

        public static Period THISQUARTER
        {
            get
            {
                if (mThisQuarter == null)
                    mThisQuarter = new Period(ThisQuarter);
                return mThisQuarter;
            }
        }

        public static Period NEXTQUARTER
        {
            get
            {
                if (mNextQuarter == null)
                    mNextQuarter = new Period(NextQuarter);
                return mNextQuarter;
            }
        }

        public static Period LASTYEAR
		{
			get
			{
				if (mLastYear == null)
					mLastYear = new Period(LastYear);
				return mLastYear;
			}
		}

		public static Period THISYEAR
		{
			get
			{
				if (mThisYear == null)
					mThisYear = new Period(ThisYear);
				return mThisYear;
			}
		}

		public static Period NEXTYEAR
		{
			get
			{
				if (mNextYear == null)
					mNextYear = new Period(NextYear);
				return mNextYear;
			}
		}
        #endregion

		#region Member property accessors
		
        public Period This
		{
			get { return this; }
		}

        public int Value
        {
            get { return this.mValue; }
            set { this.mValue = value; }
        }

        public int ValueA
        {
            get { return this.mValueA; }
            set { this.mValueA = value; }
        }

        public int ValueB
        {
            get { return this.mValueB; }
            set { this.mValueB = value; }
        }

        /// <summary>
        /// Copies the three values, so this instance takes on the other's period without sharing
        /// its reference. A null period throws.
        /// </summary>
        public void Assign(Period period)
        {
            Value = period.Value;
            ValueA = period.ValueA;
            ValueB = period.ValueB;
        }
		#endregion
    }
}
