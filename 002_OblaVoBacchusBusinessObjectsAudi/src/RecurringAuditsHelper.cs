/*
 * Expands recurring audits into dated occurrence copies and keeps an AuditsList in step with them.
 * GenerateOccurrences and UpdateRecurringAudits parse each series audit's SeriesInfo iCalendar
 * text into Aspose recurrence dates, bounded by the search condition or by a two-year horizon.
 * Each date that passes the condition becomes a cloned audit numbered after the series, and the
 * series audit itself moves into the list's series store. UpdateSearchCondition widens date
 * criteria so that series audits also match them. GetLatestDate and GetEarliestDate read date
 * bounds out of a condition, and the static constructor loads the Aspose license before any member
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Aspose.iCalendar;
using CSLA;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class RecurringAuditsHelper
    {
        /// <summary>
        /// Field names used as keys of the record that each generated date is evaluated against;
        /// they are also matched by substring in search conditions to find date criteria.
        /// </summary>
        public const string AuditScheduledStartDate = "Audit.ScheduledStartDate";
        public const string AuditScheduledEndDate = "Audit.ScheduledEndDateSearchable";
        /// <summary>
        /// Private constructor: all members are static.
        /// </summary>
        private RecurringAuditsHelper()
        {
        }

        /// <summary>
        /// Joins series number and sequence number, so series "A7" gives occurrences "A7-1" and
        /// "A7-2"; GetSeriesNumberFromOccurrenceNumber cuts at its last appearance.
        /// </summary>
        public const string SuffixSeparator = "-";

        static RecurringAuditsHelper()
        {
            // Runs once before the first use of any member, so the Aspose license is in place
            // before recurrence patterns are parsed.
            License license = new License();
            license.SetLicense("Aspose.iCalendar.lic");
        }

        /// <summary>
        /// Generates occurences based on the recurrence pattern
        /// </summary>
        /// <param name="auditsList">list of audits</param>
        /// <param name="searchCondition">''Condition'' that defines the criteria by which results should be filtered.</param>
        public static void GenerateOccurrences(AuditsList auditsList, Condition searchCondition)
        {
            // Series audits and occurrences are gathered first and applied after the loop, so
            // auditsList is never modified while it is being enumerated.
            ArrayList seriesAudits = new ArrayList();
            ArrayList occurrences = new ArrayList();

            foreach (Audit audit in auditsList)
            {
                if (audit.IsRecurring)
                {
                    occurrences.AddRange(GenerateVirtualAudits(audit, searchCondition));
                    seriesAudits.Add(audit);
                }
            }

            //remove the seriesAudit from the list. It should not be included in the list of results
            foreach (Audit seriesAudit in seriesAudits)
            {
                auditsList.Remove(seriesAudit);
                // The series audit leaves the visible results but is kept in the list's series
                // store, where UpdateRecurringAudits and RemoveSeries later drop it.
                auditsList.AddSeriesAudit(seriesAudit);
            }

            foreach (Audit occurrence in occurrences)
            {
                // Occurrences are appended after all existing audits, not next to their series.
                auditsList.Add(occurrence);
            }
        }

        /// <summary>
        /// This method generates the ocurrences and compares them with the existing ones in the list.
        /// If it finds the same ocurrence dates, then the existing ocurrence will be replaced with the one
        /// generated. Else the existing ocurrences are removed and the new ocurrences will be added to the list
        /// </summary>
        /// <param name="auditsList">list of audits</param>
        /// <param name="audit">audit for which ocurrences should be updated</param>
        /// <param name="searchCondition">''Condition'' that defines the criteria by which results should be filtered.</param>
        public static void UpdateRecurringAudits(AuditsList auditsList, Audit audit, Condition searchCondition)
        {
            // resultOccurrences is parallel to auditsList by position: slot i holds the
            // regenerated occurrence whose start date equals that of the entry at i that shares
            // the series' mOID.
            ArrayList auditsToRemove = new ArrayList();
            ArrayList occurrences = GenerateVirtualAudits(audit, searchCondition);
            Audit[] resultOccurrences = new Audit[auditsList.Count];

            int i = 0;
            foreach (Audit auditInList in auditsList)
            {
                if (auditInList.mOID.Equals(audit.mOID))
                {
                    bool foundMatch = false;
                    foreach (Audit occurrence in occurrences)
                    {
                        if (occurrence.ScheduledStartDate == auditInList.ScheduledStartDate)
                        {
                            resultOccurrences[i] = occurrence;
                            break;
                        }
                    }

                    if (!foundMatch)
                        auditsToRemove.Add(auditInList);
                }

                i++;
            }

            // When the pattern yields no dates that pass the condition, the series audit is also
            // dropped from the series store.
            if (occurrences.Count == 0)
                auditsList.RemoveSeriesAudit(audit);

            auditsList.BeginUpdate();
            // Replacements run before any removal, because the slots index the list as it was
            // before entries are removed and positions shift.
            for (int j = 0; j < resultOccurrences.Length; j++)
            {
                if (resultOccurrences[j] != null)
                    auditsList.Replace(j, resultOccurrences[j]);
            }

            foreach (Audit auditToRemove in auditsToRemove)
            {
                auditsList.Remove(auditToRemove);
            }

            // Every regenerated occurrence is also appended at the end.
            foreach (Audit occurrence in occurrences)
            {
                auditsList.Add(occurrence);
            }
            auditsList.EndUpdate();
        }

        /// <summary>
        /// Removes the ocurrences and the series audit from the list
        /// </summary>
        /// <param name="auditsList">list of audits</param>
        /// <param name="audit">audit for which ocurrences should be removed</param>
        public static void RemoveSeries(AuditsList auditsList, Audit audit)
        {
            ArrayList auditsToRemove = new ArrayList();

            // Collects every entry that shares the series audit's mOID first, so the list is not
            // changed while it is being enumerated.
            foreach (Audit auditInList in auditsList)
            {
                if (auditInList.mOID.Equals(audit.mOID))
                {
                    auditsToRemove.Add(auditInList);
                }
            }

            auditsList.BeginUpdate();
            foreach (Audit auditToRemove in auditsToRemove)
            {
                auditsList.Remove(auditToRemove);
            }
            auditsList.RemoveSeriesAudit(audit);
            auditsList.EndUpdate();
        }

        /// <summary>
        /// Generates the ocurrences based on the recurrence pattern
        /// </summary>
        /// <param name="audit"> the series audit</param>
        /// <param name="searchCondition">''Condition'' that defines the criteria by which results should be filtered.</param>
        /// <returns>list of occurrences</returns>
        private static ArrayList GenerateVirtualAudits(Audit audit, Condition searchCondition)
        {
            ArrayList occurrences = new ArrayList();

            //generate all series occurrences
            DateCollection dates = GenerateOccurrenceDates(audit.SeriesInfo, searchCondition);

            ArrayList datesExceptions = new ArrayList();
            RecurrencePattern pattern = RecurrencePattern.FromiCalendar(audit.SeriesInfo);
            // When exception dates are present, the pattern is regenerated without them, and
            // datesExceptions records the position in that full sequence of each date that
            // survived. For example, a full sequence D1..D4 with D2 excluded gives dates D1, D3,
            // D4 and positions 0, 2, 3, so the occurrences are numbered 1, 3, 4 rather than 1, 2,
            // 3.
            if (pattern.ExDates.Count > 0)
            {
                pattern.ExDates.Clear();
                DateCollection exDates = GenerateOccurrenceDates(pattern.ToiCalendar(), searchCondition);

                for (int j = 0; j < exDates.Count; j++)
                {
                    if (dates.Contains(exDates[j]))
                        datesExceptions.Add(j);
                }
            }

            for (int i = 0; i < dates.Count; i++)
            {
                // Each date is tested as a one-record row holding only its computed start and end,
                // keyed by the two field-name constants.
                ListDictionary tempRecord = new ListDictionary();
                tempRecord.Add(AuditScheduledStartDate, GetStartDate(dates[i], audit));
                tempRecord.Add(AuditScheduledEndDate, GetEndDate(dates[i], audit));

                if (searchCondition.Evaluate(tempRecord))
                {
                    int index = (i+1);
                    // Without exception dates, the sequence number is simply the 1-based position
                    // in dates.
                    if (datesExceptions.Count > 0)
                        index = (int) datesExceptions[i] + 1;

                    occurrences.Add(GetVirtualAudit(audit, dates[i], index));
                }
            }
            
            return occurrences;
        }

        /// <summary>
        /// Generates a virtual audit for the specified ocurrence date
        /// </summary>
        /// <param name="seriesAudit"> the series (master) audit</param>
        /// <param name="virtualDate"> the specified ocurrence date</param>
        ///  <param name="auditNumber">Number assigned</param>
        /// <param name="assignSeriesAudit">specifies whether series audit should be assigned.</param>
        /// <returns>audit instance</returns>
        public static Audit GetVirtualAudit(Audit seriesAudit, DateTime virtualDate, 
                                              string auditNumber, bool assignSeriesAudit)
        {
            // The clone carries the series audit's other values; only the fields set below differ.
            Audit occurrence = seriesAudit.Clone() as Audit;

            occurrence.ResetID();
            // Dates are stored as text in the current culture's general short-time "g" format, so
            // seconds are not kept in this text.
            occurrence.ScheduledStartDate = GetStartDate(virtualDate, seriesAudit).ToString("g");
            occurrence.ScheduledEndDate = GetEndDate(virtualDate, seriesAudit).ToString("g");
            occurrence.Number = auditNumber;
            occurrence.VirtualDate = occurrence.ScheduledStart;

            if (assignSeriesAudit)
            {
                occurrence.AssignSeriesAudit(seriesAudit);
            }

            occurrence.SplitFromSeries = true;
            occurrence.SetOld();

            return occurrence;
        }

        private static Audit GetVirtualAudit(Audit seriesAudit, DateTime virtualDate, int sequenceNO)
        {
            // Number becomes series number, separator and sequence, so "A7" and 3 give "A7-3"; a
            // blank or whitespace series number gives an empty occurrence number.
            return GetVirtualAudit(seriesAudit, virtualDate,
                (seriesAudit.Number.Trim().Length > 0) ? string.Format("{0}{1}{2}", seriesAudit.Number, SuffixSeparator, sequenceNO) : string.Empty, true);
        }

        private static DateTime GetStartDate(DateTime occurrenceDate, Audit audit)
        {
            // A non-midnight series start time is applied to the occurrence day to whole seconds,
            // so day D with a series start of 09:30 gives D 09:30; at midnight the generated date
            // is used as is.
            if (audit.ScheduledStart.TimeOfDay.Ticks > 0)
                return new DateTime(occurrenceDate.Year,
                                                occurrenceDate.Month,
                                                occurrenceDate.Day,
                                                audit.ScheduledStart.Hour,
                                                audit.ScheduledStart.Minute,
                                                audit.ScheduledStart.Second);
            return occurrenceDate;
        }

        private static DateTime GetEndDate(DateTime occurrenceDate, Audit audit)
        {
            // With an end time of day, the end falls on the occurrence day itself; at midnight it
            // is the occurrence date plus ScheduledDuration days, for example 3 days after D.
            if (audit.ScheduledEnd.TimeOfDay.Ticks > 0)
                return new DateTime(occurrenceDate.Year,
                                                occurrenceDate.Month,
                                                occurrenceDate.Day,
                                                audit.ScheduledEnd.Hour,
                                                audit.ScheduledEnd.Minute,
                                                audit.ScheduledEnd.Second);
            return occurrenceDate.AddDays(audit.ScheduledDuration);
        }

        /// <summary>
        /// Generates the ocurrence dates based on the recurrence pattern
        /// </summary>
        /// <param name="seriesInfo">iCalendar representation of the recurrence pattern</param>
        /// <param name="startDate">starting date</param>
        /// <param name="endDate">ending date</param>
        /// <returns> a collection of dates</returns>
        [CLSCompliant(false)]
        public static DateCollection GenerateOccurrenceDates(string seriesInfo, DateTime startDate, DateTime endDate)
        {
            // The explicit start and end are passed to GenerateOccurrences, and no Until is set
            // for open-ended rules.
            RecurrencePattern pattern = RecurrencePattern.FromiCalendar(seriesInfo);

            return GenerateAdjustedOccurrences(pattern, startDate, endDate);
        }

        [CLSCompliant(false)]
        public static DateCollection GenerateAdjustedOccurrences(RecurrencePattern pattern, DateTime startDate, DateTime endDate)
        {
            //we have to fix the count cause DateCollection.FromByCount always generate one more occurrence than specified in the rule
            pattern.RRules.OfType<RecurrenceRule>().ForEach(rrule =>
            {
                // The pattern is changed in place: COUNT 5 becomes 4, and passing the same
                // instance again lowers it once more.
                if (rrule.EndType == EndType.AfterCount && rrule.Count > 0)
                    rrule.Count--;
            });

            return pattern.GenerateOccurrences(startDate, endDate);
        }

        [CLSCompliant(false)]
        public static DateCollection GenerateAdjustedOccurrences(RecurrencePattern pattern)
        {
            //we have to fix the count cause DateCollection.FromByCount always generate one more occurrence than specified in the rule
            pattern.RRules.OfType<RecurrenceRule>().ForEach(rrule =>
            {
                if (rrule.EndType == EndType.AfterCount && rrule.Count > 0)
                    rrule.Count--;
            });

            return pattern.GenerateOccurrences();
        }

        [CLSCompliant(false)]
        public static DateCollection GenerateOccurrenceDates(string seriesInfo)
        {
            // Without a condition, open-ended rules get the two-year horizon computed below.
            return GenerateOccurrenceDates(seriesInfo, null);
        }

        /// <summary>
        /// Generates the ocurrence dates based on the recurrence pattern
        /// </summary>
        /// <param name="seriesInfo">iCalendar representation of the recurrence pattern</param>
        /// <param name="searchCondition">search condition</param>
        /// <returns> a collection of dates</returns>
        [CLSCompliant(false)]
        public static DateCollection GenerateOccurrenceDates(string seriesInfo, Condition searchCondition)
        {
            RecurrencePattern pattern = RecurrencePattern.FromiCalendar(seriesInfo);

            // Only the first rule is examined; when it has no end date, it is given an Until so
            // the generated dates are bounded.
            if (pattern.RRules[0].EndType == EndType.NoEndDate)
            {
                bool modifyUntilDate = true;

                if (searchCondition != null)
                {
                    // The condition's upper date bound, taken from Between or >= criteria, is used
                    // when one exists; DateTime.MinValue means none was found.
                    DateTime latestDate = GetLatestDate(searchCondition);
                    if (latestDate != DateTime.MinValue)
                    {
                        pattern.RRules[0].Until = latestDate;
                        modifyUntilDate = false;
                    }
                }

                if (modifyUntilDate)
                {
                    // Fallback horizon: two years past the later of today and the pattern start,
                    // so a series that started in the past runs until today plus two years.
                    DateTime latestDate = pattern.StartDate;
                    if (DateTime.Today.CompareTo(pattern.StartDate) > 0)
                        latestDate = DateTime.Today;
                    pattern.RRules[0].Until = latestDate.AddYears(2);
                }
            }

            return GenerateAdjustedOccurrences(pattern);
        }

        public static string GetSeriesNumberFromOccurrenceNumber(Audit audit, string prefix)
        {
            // With prefix "AU" and number "AU12-3", removing the prefix gives "12-3", cutting at
            // the last separator gives "12", and the result is "AU12". Every appearance of the
            // prefix is removed, not only a leading one, and a number without a separator is
            // returned whole with the prefix.
            string temp = audit.Number;

            if (!string.IsNullOrEmpty(prefix))
                temp = temp.Replace(prefix, string.Empty);

            int index = temp.LastIndexOf(SuffixSeparator, StringComparison.OrdinalIgnoreCase);
            string value = temp;
            if (index != -1)
                value = value.Remove(index, value.Length - index);

            return string.Format("{0}{1}", prefix, value);
        }

        public static Condition UpdateSearchCondition(Condition condition)
        {
            // A simple condition is checked directly; a compound one is rebuilt as a new
            // CompoundCondition with the same junction and each child checked; any other condition
            // type yields an empty CompoundCondition.
            if (condition is SimpleCondition)
            {
                return CheckCondition(condition);
            }

            CompoundCondition compoundCondition = new CompoundCondition();
            if (condition is CompoundCondition)
            {
                CompoundCondition tempCondition = condition as CompoundCondition;
                compoundCondition.Junction = tempCondition.Junction;

                foreach (Condition currentCondition in tempCondition.Conditions)
                {
                    compoundCondition.Add(CheckCondition(currentCondition));
                }
            }

            return compoundCondition;
        }

        private static Condition CheckCondition(Condition condition)
        {
            //add series defines that the condition "Planned Date" should be true if any of the defines is true
            if (condition is CompoundCondition)
            {
                CompoundCondition compoundCondition = (CompoundCondition)condition;
                ArrayList condList = new ArrayList();
                foreach (Condition cond in compoundCondition.Conditions)
                {
                    condList.Add(CheckCondition(cond));
                }

                compoundCondition.Conditions.Clear();
                foreach (Condition cond in condList)
                {
                    compoundCondition.Conditions.Add(cond);
                }
                return compoundCondition;
            }

            SimpleCondition simpleCondition = condition as SimpleCondition;
            // Any criterion whose field name contains a scheduled-date field is ORed with
            // "Audit.SeriesInfo is not null", so series audits pass it whatever their own dates;
            // their occurrences are then filtered date by date in GenerateVirtualAudits.
            if (simpleCondition.FieldName.IndexOf(AuditScheduledStartDate) != -1
                || simpleCondition.FieldName.IndexOf(AuditScheduledEndDate) != -1)
            {
                Disjunction disjunction = new Disjunction();
                disjunction.Add(simpleCondition);
                disjunction.Add(new SimpleCondition("Audit.SeriesInfo", Operator.NotIsNull));
                return disjunction;
            }

            return simpleCondition;
        }

        private static DateTime GetLatestDate(Condition searchCondition)
        {
            DateTime latestDate = DateTime.MinValue;

            // Only the direct simple children of a compound condition are scanned; a lone simple
            // condition or deeper nesting yields DateTime.MinValue.
            if (searchCondition is CompoundCondition)
            {
                CompoundCondition compoundCondition = searchCondition as CompoundCondition;

                foreach (Condition condition in compoundCondition.Conditions)
                {
                    SimpleCondition simpleCondition = condition as SimpleCondition;

                    if (simpleCondition != null)
                    {
                        if (simpleCondition.FieldName.IndexOf(AuditScheduledStartDate) != -1
                            || simpleCondition.FieldName.IndexOf(AuditScheduledEndDate) != -1)
                        {
                            // Between contributes its upper bound Values[1] and >= contributes its
                            // single value Values[0], and the largest wins, so Between A and B
                            // plus >= C gives the later of B and C.
                            if (simpleCondition.Code == Operator.Between)
                            {
                                if (((DateTime)simpleCondition.Values[1]).CompareTo(latestDate) > 0)
                                {
                                    latestDate = (DateTime)simpleCondition.Values[1];
                                    continue;
                                }
                            }

                            if (simpleCondition.Code == Operator.GreaterThanEqual)
                            {
                                if (((DateTime)simpleCondition.Values[0]).CompareTo(latestDate) > 0)
                                {
                                    latestDate = (DateTime)simpleCondition.Values[0];
                                }
                            }
                        }
                    }
                }
            }

            return latestDate;
        }

        public static DateTime GetEarliestDate(Condition searchCondition)
        {
            // Mirrors GetLatestDate: Between contributes its lower bound Values[0] and <=
            // contributes its Values[0], the smallest wins, and DateTime.MaxValue means none was
            // found.
            DateTime earliestDate = DateTime.MaxValue;

            if (searchCondition is CompoundCondition)
            {
                CompoundCondition compoundCondition = searchCondition as CompoundCondition;

                foreach (Condition condition in compoundCondition.Conditions)
                {
                    SimpleCondition simpleCondition = condition as SimpleCondition;

                    if (simpleCondition != null)
                    {
                        if (simpleCondition.FieldName.IndexOf(AuditScheduledStartDate) != -1
                            || simpleCondition.FieldName.IndexOf(AuditScheduledEndDate) != -1)
                        {
                            if (simpleCondition.Code == Operator.Between)
                            {
                                if (((DateTime)simpleCondition.Values[0]).CompareTo(earliestDate) < 0)
                                {
                                    earliestDate = (DateTime)simpleCondition.Values[0];
                                    continue;
                                }
                            }

                            if (simpleCondition.Code == Operator.LessThanEqual)
                            {
                                if (((DateTime)simpleCondition.Values[0]).CompareTo(earliestDate) < 0)
                                {
                                    earliestDate = (DateTime)simpleCondition.Values[0];
                                }
                            }
                        }
                    }
                }
            }

            return earliestDate;
        }
    }
}
