/*
 * Expands recurring audits into per-date virtual occurrences inside an AuditsList, and supplies
 * the date arithmetic behind that expansion. Each series audit's iCalendar text is parsed with
 * Aspose.iCalendar, and AdjustOccurrences moves the pattern start onto a date its rules allow.
 * Dates are then generated, and every date whose computed start and end pass the search condition
 * becomes a cloned Audit numbered from the series number plus a sequence suffix.
 * GenerateOccurrences moves series audits out of the visible entries through AddSeriesAudit, while
 * UpdateRecurringAudits and RemoveSeries find occurrences by the series audit's mOID. The
 * condition helpers rewrite date filters so series audits pass them, and read the latest or
 * earliest date bound back out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Aspose.iCalendar;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using Disjunction = OblaVo.Filters.Conditions.Disjunction;

namespace OblaVo.Bacchus.BusinessObjects.Audits.Utils
{
    /// <summary>
    /// Contains some helper methods to verify the state of a recurring audit.
    /// </summary>
    public static class RecurringAuditsHelper
    {
        /// <summary>
        /// These key names are used in two ways: as parameter keys handed to Condition.Evaluate for
        /// each candidate occurrence, and as substrings looked for in SimpleCondition field names
        /// when conditions are rewritten or scanned for date bounds.
        /// </summary>
        public const string AuditScheduledStartDate = "Audit.ScheduledStartDate";
        public const string AuditScheduledEndDate = "Audit.ScheduledEndDateSearchable";
        /// <summary>
        /// Separates the series number from the occurrence sequence number, as in AUD7-3;
        /// GetSeriesNumberFromOccurrenceNumber splits on its last appearance.
        /// </summary>
        public const string SuffixSeparator = "-";
        /// <summary>
        /// Marks where the exclusion-date part of serialized series text begins;
        /// IsSeriesInfoMatched ignores everything from it on.
        /// </summary>
        const string ExDate = "EXDATE";
        /// <summary>
        /// Runs before any method of the class, so the Aspose license file is loaded before any
        /// RecurrencePattern is parsed.
        /// </summary>
        static RecurringAuditsHelper()
        {
            var license = new License();
            license.SetLicense("Aspose.iCalendar.lic");
        }
        /// <summary>
        /// Generates the recurring audits that fall in the specified date range
        /// </summary>
        /// <param name="auditsList">Backing list. The virtual occurrences will be added to this list</param>
        /// <param name="searchCondition">The condition that the occurrences must fulfill</param>
        /// <param name="auditsNumberList"></param>
        public static void GenerateOccurrences(AuditsList auditsList, Condition searchCondition,
            List<string> auditsNumberList = null)
        {
            // Series audits and their occurrences are collected first, and the list is changed
            // only after the loop, so it is not modified while being enumerated.
            ArrayList auditsInSeries = new ArrayList();
            ArrayList virtualAudits = new ArrayList();
            foreach (Audit audit in auditsList)
            {
                if (audit.IsRecurring)
                {
                    virtualAudits.AddRange(GenerateVirtualAudits(audit, searchCondition, auditsNumberList));
                    auditsInSeries.Add(audit);
                }
            }
            foreach (Audit auditInSeries in auditsInSeries)
            {
                // Each series audit leaves the visible entries, and its generated occurrences take
                // its place.
                auditsList.Remove(auditInSeries);
                auditsList.AddSeriesAudit(auditInSeries); //add invisible audits
            }
            // Occurrences are appended only after every series audit is removed, grouped by series
            // in list order.
            foreach (Audit audit in virtualAudits)
            {
                auditsList.Add(audit);
            }
        }

        /// <summary>
        /// Updates the recurring audits (removes series which are updated, re-generates)
        /// </summary>
        /// <param name="auditsList">Backing list. The virtual occurrences will be added to this list</param>
        /// <param name="audit">audit series to be updated</param>
        /// <param name="searchCondition">The condition that the occurrences must fulfill</param>
        /// <param name="auditsNumberList"></param>
        public static void UpdateRecurringAudits(AuditsList auditsList, Audit audit, Condition searchCondition, 
            List<string> auditsNumberList = null)
        {
            var auditsToBeReplaced = new ArrayList();
            // Regenerates this series' occurrences from its current SeriesInfo, with the same
            // search condition and number list.
            var virtualAudits = GenerateVirtualAudits(audit, searchCondition, auditsNumberList);
            // One slot per existing list position; a slot is filled when a new occurrence matches
            // the old one at that position, so Replace can keep its place.
            var replaceVirtualAudits = new Audit[auditsList.Count];
            //update/remove Virtual Audits
            var index = 0;
            // Old occurrences are found by sharing the series audit's mOID. index advances for
            // every entry, matched or not, so slots line up with list positions.
            foreach (Audit oldAudit in auditsList)
            {
                if (oldAudit.mOID.Equals(audit.mOID))
                {
                    foreach (Audit newAudit in virtualAudits)
                    {
                        // ScheduledStartDate is the text written by GetVirtualAudit with format g,
                        // so an old and a new occurrence match when their formatted starts are
                        // equal.
                        if (newAudit.ScheduledStartDate == oldAudit.ScheduledStartDate)
                        {
                            replaceVirtualAudits[index] = newAudit;
                            break;
                        }
                    }

                    // Every old occurrence of the series is queued for removal, whether or not a
                    // same-start replacement was found.
                    auditsToBeReplaced.Add(oldAudit);
                }
                ++index;
            }

            // When no date passes the condition any more, the hidden series audit is dropped as
            // well; this happens before BeginUpdate.
            if (virtualAudits.Count == 0)
            {
                auditsList.RemoveSeriesAudit(audit);
            }

            // List edits from here to EndUpdate are bracketed by these two calls, which must stay
            // paired.
            auditsList.BeginUpdate();

            // Slots are replaced before any removal, while the indexes still match the positions
            // recorded above.
            for (int i = 0; i < replaceVirtualAudits.Length; i++)
            {
                if (replaceVirtualAudits[i] != null) auditsList.Replace(i, replaceVirtualAudits[i]);
            }

            //the remaining audits need to be added/removed
            foreach (Audit oldAudit in auditsToBeReplaced)
            {
                auditsList.Remove(oldAudit);
            }

            // Every regenerated occurrence is then added.
            foreach (Audit newAudit in virtualAudits)
            {
                auditsList.Add(newAudit);
            } 

            auditsList.EndUpdate();
        }

        /// <summary>
        /// Removes every visible occurrence sharing the series audit's mOID, then the hidden series
        /// audit itself. Matches are collected first, so the list is not changed during
        /// enumeration.
        /// </summary>
        public static void RemoveSeries(AuditsList auditsList, Audit audit)
        {
            var virtualOccurrences = new ArrayList();
            foreach (Audit virtualOccurrence in auditsList)
            {
                if (virtualOccurrence.mOID.Equals(audit.mOID))
                {
                    virtualOccurrences.Add(virtualOccurrence);
                }
            }

            auditsList.BeginUpdate();

            foreach (Audit virtualOccurrence in virtualOccurrences)
            {
                auditsList.Remove(virtualOccurrence);
            }

            auditsList.RemoveSeriesAudit(audit);

            auditsList.EndUpdate();
        }

        /// <summary>
        /// Builds the occurrence audits of one series. Dates come from GenerateOccurrenceDates;
        /// each date is turned into a start and end, tested against searchCondition, cloned from
        /// the series and, when a list of taken numbers is given, renamed until its number is
        /// unused. searchCondition must not be null here, since Evaluate is called on it.
        /// </summary>
        private static ArrayList GenerateVirtualAudits(Audit audit, Condition searchCondition,
            List<string> auditsList = null)
        {
            var virtualAudits = new ArrayList();
            var virtualAuditsDates = GenerateOccurrenceDates(audit.SeriesInfo, audit.SeriesBehaviour, searchCondition);

            // Maps each remaining date to its position in the series as if no dates were excluded;
            // stays empty when there are no exclusion dates.
            var virtualOccurrenceSequence = new ArrayList();

            //only continue if audit has valid pattern set
            var pattern = RecurrencePattern.FromiCalendar(audit.SeriesInfo);
            // Example: series dates d1 d2 d3 d4 with d2 excluded give virtualAuditsDates d1 d3 d4.
            // The full run without exclusions is d1 to d4, so the map is 0 2 3, and d3 later gets
            // sequence number 3, not 2.
            if (pattern.ExDates.Count > 0)
            {
                pattern.ExDates.Clear();

                // The same condition is passed, so a never-ending series is capped at the same
                // Until date in both runs.
                var patternSearch = GenerateOccurrenceDates(pattern.ToiCalendar(), audit.SeriesBehaviour, searchCondition);

                for (int i = 0; i < patternSearch.Count; i++)
                {
                    if (virtualAuditsDates.Contains(patternSearch[i]))
                        virtualOccurrenceSequence.Add(i);
                }
            }

            for (int i = 0; i < virtualAuditsDates.Count; i++)
            {
                ListDictionary searchParameters = new ListDictionary();
                // These keys carry the computed occurrence start and end, so date conditions are
                // tested per occurrence rather than against the series audit.
                searchParameters.Add(AuditScheduledStartDate, GetStartDate(virtualAuditsDates[i], audit));
                searchParameters.Add(AuditScheduledEndDate, GetEndDate(virtualAuditsDates[i], audit));

                if (searchCondition.Evaluate(searchParameters))
                {
                    // Sequence numbers are 1-based positions in the date list.
                    int sequenceNo = i + 1;

                    //if there are ex dates created we need to reorder
                    if (virtualOccurrenceSequence.Count > 0)
                        sequenceNo = (int)virtualOccurrenceSequence[i] + 1;

                    Audit virtualAudit = GetVirtualAudit(audit, virtualAuditsDates[i], sequenceNo);
                    if (auditsList != null)
                    {
                        // Example: if AUD7-3 is already taken, the number becomes AUD7-3(1), then
                        // AUD7-3(2), until an unused one is found; each candidate is built from
                        // the unchanged original number.
                        int postFix = 0;
                        var newAuditNumber = virtualAudit.Number;
                        var done = false;
                        while (!done)
                        {
                            if (auditsList.Any(auditNumber => auditNumber == newAuditNumber))
                            {
                                newAuditNumber = String.Format("{0}({1})", virtualAudit.Number, ++postFix);
                            }
                            else
                            {
                                virtualAudit.Number = newAuditNumber;
                                done = true;
                            }
                        }
                    }
                    virtualAudits.Add(virtualAudit);
                }
            }

            return virtualAudits;
        }

        /// <summary>
        /// Makes one occurrence from a series audit: a clone with its ID reset, start and end moved
        /// onto virtualDate, the given number, SplitFromSeries set, and SetOld called. Returns null
        /// when Clone does not yield an Audit.
        /// </summary>
        public static Audit GetVirtualAudit(Audit seriesAudit, DateTime virtualDate, string auditNumber,
            bool assignSeriesAudit)
        {
            var result = seriesAudit.Clone() as Audit;
            if (result != null)
            {
                result.ResetID();
                // Start and end are stored as text in the current culture's general short date and
                // short time pattern (g), which drops seconds; UpdateRecurringAudits compares
                // these strings.
                result.ScheduledStartDate = GetStartDate(virtualDate, seriesAudit).ToString("g");
                result.ScheduledEndDate = GetEndDate(virtualDate, seriesAudit).ToString("g");
                result.Number = auditNumber;
                // VirtualDate is read back from ScheduledStart after the text above is set.
                result.VirtualDate = result.ScheduledStart;
                // The occurrence is linked to its series audit only when assignSeriesAudit is
                // true.
                if (assignSeriesAudit)
                    result.AssignSeriesAudit(seriesAudit);
                result.SplitFromSeries = true;
                result.SetOld();

                return result;
            }

            return null;
        }

        /// <summary>
        /// Numbers the occurrence as series number, separator and sequence: AUD7 and 3 give AUD7-3.
        /// A blank or whitespace-only series number gives an empty number.
        /// </summary>
        private static Audit GetVirtualAudit(Audit seriesAudit, DateTime virtualDate, int sequenceNo)
        {
            return GetVirtualAudit(seriesAudit, virtualDate, seriesAudit.Number.Trim().Length > 0
                ? String.Format("{0}{1}{2}", seriesAudit.Number, SuffixSeparator, sequenceNo)
                : string.Empty, true);
        }

        private static DateTime GetStartDate(DateTime occurrenceDate, Audit audit)
        {
            return GetStartDate(occurrenceDate, audit.ScheduledStart);
        }

        /// <summary>
        /// Puts the series start time of day on the occurrence's date, keeping seconds and dropping
        /// milliseconds. A midnight start returns occurrenceDate unchanged. Example: an occurrence
        /// day at 00:00 with a series start at 09:30 gives that day at 09:30.
        /// </summary>
        public static DateTime GetStartDate(DateTime occurrenceDate, DateTime auditScheduledStartDate)
        {
            if (auditScheduledStartDate.TimeOfDay.Ticks > 0)
            {
                return new DateTime(occurrenceDate.Year, occurrenceDate.Month, occurrenceDate.Day,
                    auditScheduledStartDate.Hour,
                    auditScheduledStartDate.Minute, auditScheduledStartDate.Second);
            }

            return occurrenceDate;
        }

        private static DateTime GetEndDate(DateTime occurrenceDate, Audit audit)
        {
            return GetEndDate(occurrenceDate, audit.ScheduledEnd, audit.ScheduledDuration);
        }

        /// <summary>
        /// With a non-midnight end time, the end lands on the occurrence's own day at that time.
        /// Otherwise it is occurrenceDate plus auditScheduledDuration days, so a duration of 2
        /// gives two days after the occurrence.
        /// </summary>
        public static DateTime GetEndDate(DateTime occurrenceDate, DateTime auditScheduledEndDate,
            int auditScheduledDuration)
        {
            if (auditScheduledEndDate.TimeOfDay.Ticks > 0)
            {
                return new DateTime(occurrenceDate.Year, occurrenceDate.Month, occurrenceDate.Day,
                    auditScheduledEndDate.Hour,
                    auditScheduledEndDate.Minute, auditScheduledEndDate.Second);
            }

            return occurrenceDate.AddDays(auditScheduledDuration);
        }

        /// <summary>
        /// Adjusts the pattern in place, then lists its dates between startDate and endDate.
        /// </summary>
        [CLSCompliant(false)]
        public static DateCollection GenerateAdjustedOccurrences(RecurrencePattern pattern, DateTime startDate,
            DateTime endDate, SeriesBehaviour seriesBehaviour)
        {
            return AdjustOccurrences(pattern, seriesBehaviour).GenerateOccurrences(startDate, endDate);
        }

        [CLSCompliant(false)]
        public static DateCollection GenerateAdjustedOccurrences(RecurrencePattern pattern, SeriesBehaviour seriesBehaviour)
        {
            return AdjustOccurrences(pattern, seriesBehaviour).GenerateOccurrences();
        }

        /// <summary>
        /// Changes the given pattern in place and returns the same instance, so adjusting one
        /// pattern twice lowers each count twice. First every count-limited rule loses one from its
        /// count, so 5 becomes 4. Then each rule moves pattern.StartDate forward onto a date its
        /// frequency allows.
        /// </summary>
        [CLSCompliant(false)]
        public static RecurrencePattern AdjustOccurrences(RecurrencePattern pattern, SeriesBehaviour seriesBehaviour)
        {
            pattern.RRules.OfType<RecurrenceRule>().ForEach(r =>
            {
                if (r.EndType == EndType.AfterOccurrences && r.Count > 0)
                    r.Count--;
            }
            );

            pattern.RRules.OfType<RecurrenceRule>().ForEach(r =>
            {
                // Daily is checked on its own; the weekly, monthly and yearly chain below never
                // matches a daily rule, so at most one adjustment runs per rule.
                if (r.Frequency == Frequency.Daily)
                {
                    ProcessOptionDaily(pattern, r);
                }

                if (r.Frequency == Frequency.Weekly)
                {
                    ProcessOptionWeekly(pattern, r, seriesBehaviour);
                }
                else if (r.Frequency == Frequency.Monthly)
                {
                    ProcessOptionMonthlyOrYearly(pattern, r, seriesBehaviour);
                }
                else if (r.Frequency == Frequency.Yearly)
                {
                    ProcessOptionYearly(pattern, r);
                }
            }
            );
            return pattern;
        }

        /// <summary>
        /// When ByDay lists weekdays, StartDate steps forward a day at a time until its weekday is
        /// one of them. Any listed weekday is reached within six steps. Without ByDay the start is
        /// left alone.
        /// </summary>
        private static void ProcessOptionDaily(RecurrencePattern pattern, RecurrenceRule r)
        {
            if (r.ByDay.Count > 0)
            {
                var validDay = false;
                do
                {
                    for (int i = 0; i < r.ByDay.Count; i++)
                    {
                        if (pattern.StartDate.DayOfWeek == r.ByDay[i].DayOfWeek)
                        {
                            validDay = true;
                        }
                    }
                    if (!validDay)
                    {
                        pattern.StartDate = pattern.StartDate.AddDays(1);
                    }
                } while (!validDay);
            }
        }

        /// <summary>
        /// Moves StartDate to midnight of ByMonth[0] and ByMonthDay[0] in the start's year, or in
        /// the next year if that date is already behind the start. Example: a September start with
        /// March 15 gives March 15 of the next year. Only the first month and day are used, and a
        /// day that doesn't exist in that month makes the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void ProcessOptionYearly(RecurrencePattern pattern, RecurrenceRule r)
        {
            if ((r.ByMonth.Count > 0) && (r.ByMonthDay.Count > 0))
            {
                var result = new DateTime(pattern.StartDate.Year, r.ByMonth[0], r.ByMonthDay[0]);

                if (pattern.StartDate > result)
                    result = result.AddYears(1);

                pattern.StartDate = result;
            }
        }

        /// <summary>
        /// With ByMonthDay and no ByMonth, the start moves to that day of the month. Otherwise the
        /// Nth weekday from ByDay[0] is used, in ByMonth[0] when it is set, and the start then
        /// steps by years instead of months.
        /// </summary>
        private static void ProcessOptionMonthlyOrYearly(RecurrencePattern pattern, RecurrenceRule r,
            SeriesBehaviour seriesBehaviour)
        {
            if ((r.ByMonth.Count == 0) && (r.ByMonthDay.Count > 0))
            {
                // The original day decides below whether this month's target day has already
                // passed.
                int firstdaynumber = pattern.StartDate.Day;
                // If ByMonthDay[0] does not exist in the start month, for example day 31 in
                // April, the last day of that month is used.
                pattern.StartDate = new DateTime(pattern.StartDate.Year, pattern.StartDate.Month,
                    Math.Min(r.ByMonthDay[0], DateTime.DaysInMonth(pattern.StartDate.Year, pattern.StartDate.Month)));

                // Example: a start on the 20th with rule day 15 and interval 3 becomes the 15th of
                // the same month, then moves 3 months on. OccurAfterCompletion moves just one
                // month.
                if ((firstdaynumber > r.ByMonthDay[0]))
                {
                    pattern.StartDate = seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                        ? pattern.StartDate.AddMonths(1)
                        : pattern.StartDate.AddMonths(r.Interval);
                }
            }
            else
            {
                DateTime result;
                // ByDay must hold at least one entry on this branch; only its first weekday and
                // NthOccurrence are used.
                DayOfWeek day = r.ByDay[0].DayOfWeek;
                int month = pattern.StartDate.Month;

                var isIntervalYearly = false;
                if (r.ByMonth.Count > 0)
                {
                    month = r.ByMonth[0];
                    isIntervalYearly = true;
                }
                // NthOccurrence -1 means last in the month and 1 first, and other positive values
                // pick the Nth. Zero and other negative values get MinValue from
                // XthDayOfWeekInMonth, which leaves StartDate unchanged.
                int instance = r.ByDay[0].NthOccurrence;

                if (instance == -1)
                {
                    result = LastDayOfWeekInMonth(pattern.StartDate.Year, month, day);
                    if (pattern.StartDate > result)
                    {
                        // When this month's target is already behind the start, the next candidate
                        // is 1 or Interval steps on: years counted from the target when ByMonth is
                        // set, otherwise months counted from the start. The weekday is then
                        // recomputed in that month.
                        var tempDate = isIntervalYearly
                            ? seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                                ? result.AddYears(1)
                                : result.AddYears(r.Interval)
                            : seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                                ? pattern.StartDate.AddMonths(1)
                                : pattern.StartDate.AddMonths(r.Interval);
                        result = LastDayOfWeekInMonth(tempDate.Year, tempDate.Month, day);
                    }
                }
                else if (instance == 1)
                {
                    result = FirstDayOfWeekInMonth(pattern.StartDate.Year, month, day);
                    if (pattern.StartDate > result)
                    {
                        var tempDate = isIntervalYearly
                            ? seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                                ? result.AddYears(1)
                                : result.AddYears(r.Interval)
                            : seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                                ? pattern.StartDate.AddMonths(1)
                                : pattern.StartDate.AddMonths(r.Interval);

                        result = FirstDayOfWeekInMonth(tempDate.Year, tempDate.Month, day);
                    }
                }
                else
                {
                    // Example: the second Tuesday is the first Tuesday plus 7 days.
                    result = XthDayOfWeekInMonth(pattern.StartDate.Year, month, day, instance);
                    if (pattern.StartDate > result)
                    {
                        var tempDate = isIntervalYearly
                            ? seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                                ? result.AddYears(1)
                                : result.AddYears(r.Interval)
                            : seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                                ? pattern.StartDate.AddMonths(1)
                                : pattern.StartDate.AddMonths(r.Interval);

                        result = XthDayOfWeekInMonth(tempDate.Year, tempDate.Month, day, instance);
                    }
                }

                // MinValue means the Nth weekday doesn't exist in the chosen month, such as a
                // fifth Monday, so the start is kept.
                pattern.StartDate = result == DateTime.MinValue ? pattern.StartDate : result;
            }
        }

        /// <summary>
        /// Steps StartDate until its weekday equals ByDay[0], comparing weekdays as numbers from
        /// Sunday 0 to Saturday 6; ByDay must not be empty. A start later in the week than the
        /// target moves Interval*7-1 days, landing one weekday earlier, or one day under
        /// OccurAfterCompletion. An earlier start moves one day. Example: a Tuesday start with a
        /// Monday target and interval 1 moves 6 days to the next Monday.
        /// </summary>
        private static void ProcessOptionWeekly(RecurrencePattern pattern, RecurrenceRule r, SeriesBehaviour seriesBehaviour)
        {
            var validDay = false;
            do
            {
                if (pattern.StartDate.DayOfWeek != r.ByDay[0].DayOfWeek)
                {
                    if (pattern.StartDate.DayOfWeek > r.ByDay[0].DayOfWeek)
                    {
                        pattern.StartDate = seriesBehaviour == SeriesBehaviour.OccurAfterCompletion
                            ? pattern.StartDate.AddDays(1)
                            : pattern.StartDate.AddDays((r.Interval*7) - 1);
                    }
                    else
                    {
                        pattern.StartDate = pattern.StartDate.AddDays(1);
                    }
                }
                else
                {
                    validDay = true;
                }
            } while (!validDay);
        }

        /// <summary>
        /// The gap from the weekday of the 1st is taken forward, adding 7 when negative. Example: a
        /// month starting on Thursday (4) with Monday (1) gives -3, then 4, so the 5th.
        /// </summary>
        private static DateTime FirstDayOfWeekInMonth(int year, int month, DayOfWeek day)
        {
            DateTime result = new DateTime(year, month, 1);

            int val = -((int)result.DayOfWeek - (int)day);
            if (val < 0)
                val += 7;

            return result.AddDays(val);
        }

        /// <summary>
        /// Takes the first such weekday of the next month and goes back a week; AddMonths carries
        /// December into January of the next year. Example: if next month's first Monday is the
        /// 3rd, the result is 7 days before it.
        /// </summary>
        private static DateTime LastDayOfWeekInMonth(int year, int month, DayOfWeek day)
        {
            DateTime date = new DateTime(year, month, 1).AddMonths(1);
            DateTime result = FirstDayOfWeekInMonth(date.Year, date.Month, day);
            return result.AddDays(-7);
        }

        /// <summary>
        /// Adds whole weeks to the first such weekday. Returns MinValue when x is not positive or
        /// when the result spills into another month, as when a first Monday on the 5th gets 28
        /// days added.
        /// </summary>
        private static DateTime XthDayOfWeekInMonth(int year, int month, DayOfWeek day, int x)
        {
            DateTime result = DateTime.MinValue;
            if (x > 0)
            {
                result = FirstDayOfWeekInMonth(year, month, day);

                if (x > 1)
                {
                    result = result.AddDays((x-1) * 7);
                }

                result = (result.Year == year) && (result.Month == month) ? result : DateTime.MinValue;
            }
            
            return result;
        }

        /// <summary>
        /// Parses serialized iCalendar series text and lists the adjusted dates within the given
        /// range.
        /// </summary>
        [CLSCompliant(false)]
        public static DateCollection GenerateOccurrenceDates(string seriesInfo, DateTime startDate, DateTime endDate,
            SeriesBehaviour seriesBehaviour)
        {
            var pattern = RecurrencePattern.FromiCalendar(seriesInfo);

            return GenerateAdjustedOccurrences(pattern, startDate, endDate, seriesBehaviour);
        }

        /// <summary>
        /// Lists all adjusted dates of a series, checking only the first rule's end type. A
        /// never-ending rule gets an Until date: the latest upper date bound in searchCondition
        /// when it has one, otherwise two years after today or the pattern start, whichever is
        /// later.
        /// </summary>
        [CLSCompliant(false)]
        public static DateCollection GenerateOccurrenceDates(string seriesInfo, SeriesBehaviour seriesBehaviour, Condition searchCondition = null)
        {
            var pattern = RecurrencePattern.FromiCalendar(seriesInfo);

            if (pattern.RRules[0].EndType == EndType.NeverEnd)
            {
                bool needToAddYears = true;
                if(searchCondition != null)
                {
                    var latestDate = GetLatestDate(searchCondition);

                    if (latestDate != DateTime.MinValue)
                    {
                        pattern.RRules[0].Until = latestDate;
                        needToAddYears = false;
                    }
                }

                if (needToAddYears)
                {
                    // Example: a pattern starting three months from now is capped two years after
                    // that start, while a past start is capped two years after today.
                    var today = (DateTime.Today.CompareTo(pattern.StartDate) > 0)
                        ? DateTime.Today
                        : pattern.StartDate;

                    // Infinity occurrences means search is limited to "Until".
                    pattern.RRules[0].Until = today.AddYears(2);
                }
            }
            return GenerateAdjustedOccurrences(pattern, seriesBehaviour);
        }

        /// <summary>
        /// Drops all exclusion dates before listing; with no condition, a never-ending series falls
        /// back to the two-year cap.
        /// </summary>
        [CLSCompliant(false)]
        public static DateCollection GenerateOccurrenceDatesWithoutExDates(string seriesInfo, SeriesBehaviour seriesBehaviour)
        {
            var pattern = RecurrencePattern.FromiCalendar(seriesInfo);

            pattern.ExDates.Clear();

            return GenerateOccurrenceDates(pattern.ToiCalendar(), seriesBehaviour , null);
        }

        /// <summary>
        /// True when the parsed series text lists at least one exclusion date.
        /// </summary>
        [CLSCompliant(false)]
        public static bool ContainsExDates(string seriesInfo)
        {
            var pattern = RecurrencePattern.FromiCalendar(seriesInfo);

            return pattern.ExDates.Count > 0;
        }

        /// <summary>
        /// Turns an occurrence number back into its series number: prefix is removed wherever it
        /// appears, the text from the last separator on is cut, and the prefix is put back in
        /// front. Example: prefix AU with AU17-3 or AU17-3(1) gives AU17. A number without a
        /// separator comes back whole, and a null prefix adds nothing.
        /// </summary>
        public static string GetSeriesNumberFromOccurrenceNumber(Audit audit, string prefix)
        {
            var auditNumber = audit.Number;
            if (!string.IsNullOrEmpty(prefix))
            {
                auditNumber = auditNumber.Replace(prefix, string.Empty);
            }
            var index = auditNumber.LastIndexOf(SuffixSeparator, StringComparison.OrdinalIgnoreCase);
            var number = auditNumber;
            if (index != -1)
            {
                number = number.Remove(index, number.Length - index);
            }

            number = prefix + number;

            return number;
        }

        /// <summary>
        /// Rewrites a search condition so each date filter also admits audits with series text. A
        /// simple condition is returned rewritten. A compound one is copied one level deep with the
        /// same junction and rewritten children, but nested compound children are changed in place.
        /// Any other condition type yields an empty CompoundCondition.
        /// </summary>
        public static Condition UpdateSearchCondition(Condition condition)
        {
            if (condition is SimpleCondition)
            {
                return CheckCondition(condition);
            }

            CompoundCondition newCondition = new CompoundCondition();
            if (condition is CompoundCondition)
            {
                var sourceCondition = condition as CompoundCondition;
                newCondition.Junction = sourceCondition.Junction;
                foreach (Condition child in sourceCondition.Conditions)
                {
                    newCondition.Add(CheckCondition(child));
                }
            }
            return newCondition;

        }

        /// <summary>
        /// A compound condition has its children rewritten recursively and put back into the same
        /// object. A simple condition whose field name contains either date key becomes (condition
        /// OR Audit.SeriesInfo IS NOT NULL), so audits with series text pass whatever the date.
        /// Other simple conditions pass through unchanged, and a condition of any other type
        /// returns null.
        /// </summary>
        static Condition CheckCondition(Condition condition)
        {
            if (condition is CompoundCondition)
            {
                var compoundCondition = (CompoundCondition)condition;
                var tempConditions = new ArrayList();
                foreach (Condition child in compoundCondition.Conditions)
                {
                    tempConditions.Add(CheckCondition(child));
                }
                compoundCondition.Conditions.Clear();
                foreach (Condition cond in tempConditions)
                {
                    compoundCondition.Conditions.Add(cond);
                }

                return compoundCondition;
            }

            var simpleCondition = condition as SimpleCondition;

            if (simpleCondition != null)
            {
                if (simpleCondition.FieldName.IndexOf(AuditScheduledStartDate, StringComparison.Ordinal) != -1
                    || simpleCondition.FieldName.IndexOf(AuditScheduledEndDate, StringComparison.Ordinal) != -1)
                {
                    var newCondition = new Disjunction();
                    newCondition.Add(simpleCondition);
                    newCondition.Add(new SimpleCondition("Audit.SeriesInfo",
                        Operator.IsNotNull));
                    return newCondition;
                }
            }

            return simpleCondition;
        }

        /// <summary>
        /// Scans only the direct simple children of a compound condition on the date fields and
        /// returns the largest upper bound: Values[1] of Between or Values[0] of LessThanOrEqual.
        /// Returns MinValue when there is none, including for a simple top-level condition, so
        /// GenerateOccurrenceDates falls back to its two-year cap. The values must be DateTime, or
        /// the cast throws.
        /// </summary>
        static DateTime GetLatestDate(Condition searchCondition)
        {
            var result = DateTime.MinValue;
            if (searchCondition is CompoundCondition)
            {
                var compoundCondition = searchCondition as CompoundCondition;
                foreach (Condition child in compoundCondition.Conditions)
                {
                    var simpleChild = child as SimpleCondition;
                    if (simpleChild != null)
                    {
                        if (simpleChild.FieldName.IndexOf(AuditScheduledStartDate, StringComparison.Ordinal) != -1 
                            || simpleChild.FieldName.IndexOf(AuditScheduledEndDate, StringComparison.Ordinal) != -1)
                        {
                            if (simpleChild.Code == Operator.Between)
                            {
                                if (((DateTime) simpleChild.Values[1]).CompareTo(result) > 0)
                                {
                                    result = (DateTime) simpleChild.Values[1];
                                    continue;
                                }
                            }

                            if (simpleChild.Code == Operator.LessThanOrEqual)
                            {
                                if(((DateTime) simpleChild.Values[0]).CompareTo(result) > 0)
                                {
                                    result = (DateTime) simpleChild.Values[0];
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetLatestDate for lower bounds: returns the smallest Values[0] of
        /// GreaterThanOrEqual or GreaterThan among direct simple children on the date fields, or
        /// MaxValue when there is none. Between is not read here.
        /// </summary>
        public static DateTime GetEarliestDate(Condition searchCondition)
        {
            var result = DateTime.MaxValue;
            if (searchCondition is CompoundCondition)
            {
                var compoundCondition = searchCondition as CompoundCondition;
                foreach (Condition child in compoundCondition.Conditions)
                {
                    var simpleChild = child as SimpleCondition;
                    if (simpleChild != null)
                    {
                        if (simpleChild.FieldName.IndexOf(AuditScheduledStartDate, StringComparison.Ordinal) != -1 
                            || simpleChild.FieldName.IndexOf(AuditScheduledEndDate, StringComparison.Ordinal) != -1)
                        {
                            if (simpleChild.Code == Operator.GreaterThanOrEqual)
                            {
                                if (((DateTime) simpleChild.Values[0]).CompareTo(result) < 0)
                                {
                                    result = (DateTime) simpleChild.Values[0];
                                    continue;
                                }
                            }

                            if (simpleChild.Code == Operator.GreaterThan)
                            {
                                if(((DateTime) simpleChild.Values[0]).CompareTo(result) < 0)
                                {
                                    result = (DateTime) simpleChild.Values[0];
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        public static bool IsSeriesInfoMatched(string currentSeriesInfo, string recurrenceFormSeriesInfo)
        {
            // Only the part of the series text before EXDATE is compared; text without EXDATE
            // is compared whole.
            string currentAuditSeriesInfo = string.IsNullOrEmpty(currentSeriesInfo) ? string.Empty : (currentSeriesInfo.Contains(ExDate) ? currentSeriesInfo.Substring(0, currentSeriesInfo.IndexOf(ExDate, StringComparison.Ordinal)) : currentSeriesInfo).Trim();
            // Exact, case-sensitive comparison after trimming both sides. recurrenceFormSeriesInfo
            // must not be null, and a null or empty current text matches only a blank form text.
            return currentAuditSeriesInfo == recurrenceFormSeriesInfo.Trim();
        }
    }
}
