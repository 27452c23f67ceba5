// Stands in for Aspose.iCalendar's RecurrencePattern and DateCollection: a recurrence held as iCalendar
// (RFC 5545) text, the DTSTART, RRULE and EXDATE lines, read by FromiCalendar and written back by
// ToiCalendar, and expanded into occurrence dates. Like the library 002 was written against, the start
// date is always the first occurrence and a counted rule yields one date more than its Count (002's
// RecurringAuditsHelper takes one off before expanding); excluded dates are then left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Aspose.iCalendar
{
    public class DateCollection : List<DateTime>
    {
    }

    public class RecurrencePattern
    {
        private string mNewLine = "\r\n";
        private string mStartParameters = string.Empty;
        private bool mDateOnly;

        private RecurrencePattern()
        {
            RRules = new List<RecurrenceRule>();
            ExDates = new DateCollection();
        }

        public DateTime StartDate { get; set; }

        public List<RecurrenceRule> RRules { get; private set; }

        public DateCollection ExDates { get; private set; }

        public static RecurrencePattern FromiCalendar(string text)
        {
            var pattern = new RecurrencePattern();
            if (text.Contains("\n") && !text.Contains("\r\n"))
            {
                pattern.mNewLine = "\n";
            }
            string unfolded = text.Replace("\r\n ", string.Empty).Replace("\r\n\t", string.Empty).Replace("\n ", string.Empty).Replace("\n\t", string.Empty);
            foreach (string line in unfolded.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string name = line.Substring(0, colon);
                string parameters = string.Empty;
                if (name.Contains(";"))
                {
                    parameters = name.Substring(name.IndexOf(';'));
                    name = name.Substring(0, name.IndexOf(';'));
                }
                string value = line.Substring(colon + 1).Trim();
                switch (name.Trim().ToUpperInvariant())
                {
                    case "DTSTART":
                        pattern.StartDate = ParseDate(value);
                        pattern.mDateOnly = value.Length == 8;
                        pattern.mStartParameters = parameters;
                        break;
                    case "RRULE":
                        pattern.RRules.Add(RecurrenceRule.Parse(value));
                        break;
                    case "EXDATE":
                        pattern.ExDates.AddRange(value.Split(',').Select(ParseDate));
                        break;
                }
            }
            if (pattern.RRules.Count == 0)
            {
                throw new FormatException("The recurrence text holds no RRULE.");
            }
            return pattern;
        }

        public string ToiCalendar()
        {
            var lines = new List<string> { "DTSTART" + mStartParameters + ":" + FormatDate(StartDate, mDateOnly) };
            lines.AddRange(RRules.Select(r => "RRULE:" + r.ToString(mDateOnly)));
            if (ExDates.Count > 0)
            {
                lines.Add("EXDATE" + (mDateOnly ? ";VALUE=DATE" : string.Empty) + ":" + string.Join(",", ExDates.Select(d => FormatDate(d, mDateOnly))));
            }
            return string.Join(mNewLine, lines);
        }

        /// <summary>Every occurrence; each rule must end, after a count or at a date.</summary>
        public DateCollection GenerateOccurrences()
        {
            if (RRules.Any(r => r.EndType == EndType.NoEndDate))
            {
                throw new InvalidOperationException("A recurrence rule without an end has no last occurrence: give a date range.");
            }
            return GenerateOccurrences(DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>The occurrences from startDate to endDate, both included.</summary>
        public DateCollection GenerateOccurrences(DateTime startDate, DateTime endDate)
        {
            var dates = new SortedSet<DateTime>();
            foreach (RecurrenceRule rule in RRules)
            {
                DateTime last = rule.EndType == EndType.EndDate && rule.Until < endDate ? rule.Until : endDate;
                IEnumerable<DateTime> occurrences = new[] { StartDate }.Concat(rule.Expand(StartDate, last).Where(d => d > StartDate));
                if (rule.EndType == EndType.AfterCount)
                {
                    occurrences = occurrences.Take(rule.Count + 1);
                }
                dates.UnionWith(occurrences.TakeWhile(d => d <= last));
            }
            var result = new DateCollection();
            // An excluded date without a time of day excludes that whole day.
            result.AddRange(dates.Where(d => d >= startDate && !ExDates.Any(x => x == d || (x.TimeOfDay.Ticks == 0 && x == d.Date))));
            return result;
        }

        internal static DateTime ParseDate(string value)
        {
            value = value.Trim();
            bool utc = value.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            DateTime date = DateTime.ParseExact(value.TrimEnd('Z', 'z'), new[] { "yyyyMMdd", "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            return utc ? DateTime.SpecifyKind(date, DateTimeKind.Utc) : date;
        }

        internal static string FormatDate(DateTime date, bool dateOnly)
        {
            return dateOnly ? date.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
                : date.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture) + (date.Kind == DateTimeKind.Utc ? "Z" : string.Empty);
        }
    }
}
