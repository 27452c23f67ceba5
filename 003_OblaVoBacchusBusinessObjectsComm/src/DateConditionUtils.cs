/*
 * Rewrites a date SimpleCondition in place into concrete DateTime values ready for a query. A
 * Period value is first expanded into a start and end relative to the current local time, with the
 * period operator swapped for a plain comparison. Then every remaining date is shifted back by
 * deltaHours. UpdateDateFilter runs these two steps in that order.
 */
using System;

using OblaVo.Utilities;
using OblaVo.Filters.Conditions;
using Velnozo.SQL;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class DateConditionUtils
    {
        /// <summary>
        /// WithinPeriod becomes Between because the values become a start and an end; the After
        /// codes map to &gt;= or &gt; (Exclusive), the Before codes to &lt;= or &lt;. Any other
        /// code, Between included, becomes EqualTo.
        /// </summary>
        private static Operator ConvertOperator(Operator code)
        {
            switch(code)
            {
                case Operator.WithinPeriod:
                    return Operator.Between;
                case Operator.AfterPeriod:
                    return Operator.GreaterEqual;
                case Operator.AfterPeriodExclusive:
                    return Operator.GreaterThan;
                case Operator.BeforePeriod:
                    return Operator.LessEqual;
                case Operator.BeforePeriodExclusive:
                    return Operator.LessThan;
                default:
                    return Operator.EqualTo;
            }
        }

        public static void ConvertPeriod(SimpleCondition condition)
        {
            // Convert condition to date range
            Period period = (Period)condition.Values[0];
            // The range is computed against DateTime.Now, so the same period gives a different
            // range on each call.
            DateTimeRange range = period.GetDateRange(DateTime.Now);
            // After this the list holds exactly two values, start then end, which ConvertValues
            // relies on.
            condition.Values.Clear();
            condition.Values.Add(range.Start);
            condition.Values.Add(range.End);
            condition.Code = ConvertOperator(condition.Code);
        }

        public static void ConvertValues(SimpleCondition condition, int deltaHours)
        {
            // Each value is parsed from its string form and moved back by deltaHours, e.g. 10:00
            // with deltaHours 2 becomes 08:00.
            switch(condition.Code)
            {
                case Operator.Between:
                {
                    // remove delta
                    condition.Values[0] = DateTime.Parse(condition.Values[0].ToString()).AddHours(-deltaHours);
                    condition.Values[1] = DateTime.Parse(condition.Values[1].ToString()).AddHours(-deltaHours);
                    break;
                }
                // With two values only the second (the range end) is kept, so "after a period"
                // compares against its end.
                case Operator.GreaterThan:
                case Operator.GreaterEqual:
                {
                    // remove delta
                    DateTime val = condition.Values.Count > 1 ?
                        DateTime.Parse(condition.Values[1].ToString()).AddHours(-deltaHours) :
                        DateTime.Parse(condition.Values[0].ToString()).AddHours(-deltaHours);
                    condition.Values.Clear();
                    condition.Values.Add(val);
                    break;
                }
                // Only the first value (the range start) is kept, so "before a period" compares
                // against its start.
                case Operator.LessThan:
                case Operator.LessEqual:
                {
                    // remove delta
                    DateTime val = DateTime.Parse(condition.Values[0].ToString()).AddHours(-deltaHours);
                    condition.Values.Clear();
                    condition.Values.Add(val);
                    break;
                }
                default:
                {
                    // remove delta
                    DateTime val = DateTime.Parse(condition.Values[0].ToString()).AddHours(-deltaHours);
                    condition.Values.Clear();
                    condition.Values.Add(val);
                    break;
                }
            }
        }

        /// <summary>
        /// Modify the date filter
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="deltaHours"></param>
        public static void UpdateDateFilter(SimpleCondition condition, int deltaHours)
        {
            // Only the first value is tested for Period; the conversion must come first because
            // ConvertValues parses every value as a date.
            if(condition.Values[0] is Period)
            {
                ConvertPeriod(condition);
            }
            ConvertValues(condition, deltaHours);
        }
    }
}
