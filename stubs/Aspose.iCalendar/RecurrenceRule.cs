// Stands in for Aspose.iCalendar's RecurrenceRule, Frequency, EndType and the BYDAY week day: one RRULE
// (RFC 5545) with FREQ (DAILY, WEEKLY, MONTHLY, YEARLY), INTERVAL, COUNT or UNTIL, BYDAY (with an ordinal
// such as 1MO or -1FR), BYMONTHDAY, BYMONTH and WKST, expanded into dates. A rule with other parts
// (BYSETPOS, BYWEEKNO...) or a finer frequency is kept for writing back but not expanded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Aspose.iCalendar
{
    public enum Frequency
    {
        Secondly,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    public enum EndType
    {
        NoEndDate,
        AfterCount,
        EndDate,
        NeverEnd = NoEndDate,
        AfterOccurrences = AfterCount
    }

    public class WeekDay
    {
        private static readonly string[] Codes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        internal WeekDay(DayOfWeek dayOfWeek, int nthOccurrence)
        {
            DayOfWeek = dayOfWeek;
            NthOccurrence = nthOccurrence;
        }

        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>1 for the first such day of the period, -1 for the last, 0 for every one.</summary>
        public int NthOccurrence { get; set; }

        internal static WeekDay Parse(string text)
        {
            string code = text.Substring(text.Length - 2).ToUpperInvariant();
            string ordinal = text.Substring(0, text.Length - 2);
            return new WeekDay((DayOfWeek)Array.IndexOf(Codes, code), ordinal.Length == 0 ? 0 : int.Parse(ordinal, CultureInfo.InvariantCulture));
        }

        public override string ToString()
        {
            return (NthOccurrence != 0 ? NthOccurrence.ToString(CultureInfo.InvariantCulture) : string.Empty) + Codes[(int)DayOfWeek];
        }
    }

    public class RecurrenceRule
    {
        private static readonly string[] Known = { "FREQ", "INTERVAL", "COUNT", "UNTIL", "BYDAY", "BYMONTHDAY", "BYMONTH", "WKST" };
        // The parts as read, in their order, so the rule is written back as it came.
        private readonly List<KeyValuePair<string, string>> mParts = new List<KeyValuePair<string, string>>();
        private DateTime mUntil;
        private DayOfWeek mWeekStart = DayOfWeek.Monday;

        internal RecurrenceRule()
        {
            Interval = 1;
            ByDay = new List<WeekDay>();
            ByMonth = new List<int>();
            ByMonthDay = new List<int>();
        }

        public Frequency Frequency { get; set; }

        public int Interval { get; set; }

        public EndType EndType { get; set; }

        public int Count { get; set; }

        /// <summary>The last date the rule may give; setting it ends the rule at that date.</summary>
        public DateTime Until
        {
            get { return mUntil; }
            set
            {
                mUntil = value;
                EndType = EndType.EndDate;
            }
        }

        public List<WeekDay> ByDay { get; private set; }

        public List<int> ByMonth { get; private set; }

        public List<int> ByMonthDay { get; private set; }

        internal static RecurrenceRule Parse(string text)
        {
            var rule = new RecurrenceRule();
            foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = part.Split('=')[0].Trim().ToUpperInvariant();
                string value = part.Substring(part.IndexOf('=') + 1).Trim();
                rule.mParts.Add(new KeyValuePair<string, string>(name, value));
                List<string> values = value.Split(',').ToList();
                switch (name)
                {
                    case "FREQ": rule.Frequency = (Frequency)Enum.Parse(typeof(Frequency), value, true); break;
                    case "INTERVAL": rule.Interval = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "COUNT": rule.Count = int.Parse(value, CultureInfo.InvariantCulture); rule.EndType = EndType.AfterCount; break;
                    case "UNTIL": rule.Until = RecurrencePattern.ParseDate(value); break;
                    case "BYDAY": rule.ByDay.AddRange(values.Select(WeekDay.Parse)); break;
                    case "BYMONTHDAY": rule.ByMonthDay.AddRange(values.Select(v => int.Parse(v, CultureInfo.InvariantCulture))); break;
                    case "BYMONTH": rule.ByMonth.AddRange(values.Select(v => int.Parse(v, CultureInfo.InvariantCulture))); break;
                    case "WKST": rule.mWeekStart = WeekDay.Parse(value).DayOfWeek; break;
                }
            }
            return rule;
        }

        internal string ToString(bool dateOnly)
        {
            var values = new Dictionary<string, string> { { "FREQ", Frequency.ToString().ToUpperInvariant() } };
            if (Interval != 1 || mParts.Any(p => p.Key == "INTERVAL")) values["INTERVAL"] = Interval.ToString(CultureInfo.InvariantCulture);
            if (EndType == EndType.AfterCount) values["COUNT"] = Count.ToString(CultureInfo.InvariantCulture);
            if (EndType == EndType.EndDate) values["UNTIL"] = RecurrencePattern.FormatDate(Until, dateOnly);
            if (ByDay.Count > 0) values["BYDAY"] = string.Join(",", ByDay);
            if (ByMonthDay.Count > 0) values["BYMONTHDAY"] = string.Join(",", ByMonthDay);
            if (ByMonth.Count > 0) values["BYMONTH"] = string.Join(",", ByMonth);
            if (mParts.Any(p => p.Key == "WKST")) values["WKST"] = new WeekDay(mWeekStart, 0).ToString();
            var names = mParts.Select(p => p.Key).Where(n => values.ContainsKey(n)).Concat(Known.Where(values.ContainsKey)).Distinct();
            return string.Join(";", names.Select(n => n + "=" + values[n]).Concat(mParts.Where(p => !Known.Contains(p.Key)).Select(p => p.Key + "=" + p.Value)));
        }

        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>The dates the rule gives from start (at start's time of day) up to last, in order.</summary>
        internal IEnumerable<DateTime> Expand(DateTime start, DateTime last)
        {
            if (Frequency < Frequency.Daily || mParts.Any(p => !Known.Contains(p.Key)))
            {
                throw new NotSupportedException(string.Format("The Aspose.iCalendar stand-in does not expand the rule '{0}'.", this));
            }
            int interval = Math.Max(1, Interval);
            DateTime limit = last.Date < new DateTime(9998, 1, 1) ? last.Date : new DateTime(9998, 1, 1);
            IEnumerable<DateTime> days;
            switch (Frequency)
            {
                case Frequency.Daily:
                    days = Steps(start.Date, limit, d => d.AddDays(interval)).Where(d => InMonth(d) && (ByMonthDay.Count == 0 || DaysOfMonth(d).Contains(d)) && (ByDay.Count == 0 || ByDay.Any(w => w.DayOfWeek == d.DayOfWeek)));
                    break;
                case Frequency.Weekly:
                    DateTime weekStart = start.Date.AddDays(-((7 + (int)start.DayOfWeek - (int)mWeekStart) % 7));
                    days = Steps(weekStart, limit, d => d.AddDays(7 * interval))
                        .SelectMany(w => Enumerable.Range(0, 7).Select(i => w.AddDays(i)))
                        .Where(d => InMonth(d) && (ByDay.Count == 0 ? d.DayOfWeek == start.DayOfWeek : ByDay.Any(w => w.DayOfWeek == d.DayOfWeek)));
                    break;
                case Frequency.Monthly:
                    days = Steps(new DateTime(start.Year, start.Month, 1), limit, d => d.AddMonths(interval)).Where(InMonth).SelectMany(m => DaysOfMonth(m, start));
                    break;
                default:
                    IEnumerable<int> months = ByMonth.Count > 0 ? ByMonth.OrderBy(m => m).AsEnumerable()
                        : ByMonthDay.Count > 0 || ByDay.Count > 0 ? Enumerable.Range(1, 12) : new[] { start.Month };
                    days = Steps(new DateTime(start.Year, 1, 1), limit, d => d.AddYears(interval))
                        .SelectMany(y => months.Select(m => y.AddMonths(m - 1))).SelectMany(m => DaysOfMonth(m, start));
                    break;
            }
            return days.Where(d => d >= start.Date && d <= limit).Select(d => d + start.TimeOfDay);
        }

        private static IEnumerable<DateTime> Steps(DateTime first, DateTime limit, Func<DateTime, DateTime> next)
        {
            for (DateTime date = first; date <= limit; date = next(date))
            {
                yield return date;
            }
        }

        private bool InMonth(DateTime date)
        {
            return ByMonth.Count == 0 || ByMonth.Contains(date.Month);
        }

        /// <summary>The BYMONTHDAY days of the month of date (negative ones count from its end).</summary>
        private List<DateTime> DaysOfMonth(DateTime date)
        {
            int length = DateTime.DaysInMonth(date.Year, date.Month);
            return ByMonthDay.Select(d => d < 0 ? length + d + 1 : d).Where(d => d >= 1 && d <= length)
                .Select(d => new DateTime(date.Year, date.Month, d)).ToList();
        }

        /// <summary>The days of one month (first is its 1st) that BYMONTHDAY and BYDAY give, or start's day of the month.</summary>
        private IEnumerable<DateTime> DaysOfMonth(DateTime first, DateTime start)
        {
            var all = Enumerable.Range(0, DateTime.DaysInMonth(first.Year, first.Month)).Select(i => first.AddDays(i)).ToList();
            IEnumerable<DateTime> days = all;
            if (ByMonthDay.Count > 0)
            {
                days = days.Intersect(DaysOfMonth(first));
            }
            if (ByDay.Count > 0)
            {
                days = days.Where(d => ByDay.Any(w =>
                {
                    // In this stub an ordinal counts within one month even in a YEARLY rule
                    // without BYMONTH, where RFC 5545 counts it within the year. So 20MO, the 20th
                    // Monday of the year, is never given here, since no month has more than five
                    // Mondays.
                    var same = all.Where(x => x.DayOfWeek == w.DayOfWeek).ToList();
                    return w.NthOccurrence == 0 ? d.DayOfWeek == w.DayOfWeek
                        : Math.Abs(w.NthOccurrence) <= same.Count && same[w.NthOccurrence > 0 ? w.NthOccurrence - 1 : same.Count + w.NthOccurrence] == d;
                }));
            }
            if (ByMonthDay.Count == 0 && ByDay.Count == 0)
            {
                days = days.Where(d => d.Day == start.Day);
            }
            return days.OrderBy(d => d).ToList();
        }
    }
}
