using System;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using DateCondition = IxteLin.Contracts.Data.DateCondition;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Builds a filter Condition on the given field from a front-end date condition, either a named
    /// period or an explicit date comparison.
    /// </summary>
    public static class DateConditionBuilder
    {
        /// <summary>
        /// These bounds are the widest range a condition can take; GetDateRange clamps every start
        /// and end to them.
        /// </summary>
        static readonly DateTime mMinDate = new DateTime(1000, 01, 01);
        static readonly DateTime mMaxDate = new DateTime(2999, 12, 31);

        public static Condition BuildDateCondition(IxteLin.Contracts.Data.DateCondition dateCondition, string fieldName)
        {
            // This changes the caller's DateCondition in place, so its dates stay truncated after
            // the call.
            RemoveTimes(dateCondition);

            //This is the inital condition
            var condition = new SimpleCondition(fieldName);

            //Determine whether it's a period
            if (IsPeriod(dateCondition))
            {
                //Get the period operator
                Period period = GetPeriodOperator(dateCondition.Operator);
                // A null return means "no date restriction", so callers must handle null.
                if (period == Period.Any)
                    return null;

                //Automatically make it a between condition
                return MakeCondition(condition, Operator.Between, dateCondition);
            }
            else
            {
                //Get the non-period operator
                Operator code = GetNonPeriodOperator(dateCondition.Operator);
                //Where needs to know what kind of condition to make.
                return MakeCondition(condition, code, dateCondition);
            }
        }

        /// <summary>
        /// Removes times from the frontEndCondition object
        /// </summary>
        /// <param name="condition">Condition to remove times from</param>
        private static void RemoveTimes(DateCondition condition)
        {
            // Rebuilding from year, month and day drops the time and resets Kind to Unspecified;
            // 14:30 becomes 00:00 of the same day.
            if (condition.StartDate != null)
            {
                DateTime startTemp = (DateTime)condition.StartDate;
                condition.StartDate = new DateTime(startTemp.Year, startTemp.Month, startTemp.Day);
            }
            if (condition.EndDate != null)
            {
                DateTime endTemp = (DateTime)condition.EndDate;
                condition.EndDate = new DateTime(endTemp.Year, endTemp.Month, endTemp.Day);
            }
        }

        /// <summary>
        /// Checks to see whether the operator was a period or not
        /// </summary>
        /// <param name="condition">The condition whose operator to check</param>
        /// <returns><seealso cref="bool"/>True if it's a period, false if it's not.</returns>
        private static bool IsPeriod(DateCondition condition)
        {
            // This list must match GetPeriodOperator. An item listed here but not mapped there
            // becomes Period.Any, and the builder then returns null.
            if (condition.Operator == DatePeriodItem.Any ||
                condition.Operator == DatePeriodItem.Yesterday ||
                condition.Operator == DatePeriodItem.Today ||
                condition.Operator == DatePeriodItem.Tomorrow ||
                condition.Operator == DatePeriodItem.LastWeek ||
                condition.Operator == DatePeriodItem.ThisWeek ||
                condition.Operator == DatePeriodItem.NextWeek ||
                condition.Operator == DatePeriodItem.LastMonth ||
                condition.Operator == DatePeriodItem.ThisMonth ||
                condition.Operator == DatePeriodItem.NextMonth ||
                condition.Operator == DatePeriodItem.LastQuarter ||
                condition.Operator == DatePeriodItem.ThisQuarter ||
                condition.Operator == DatePeriodItem.NextQuarter ||
                condition.Operator == DatePeriodItem.LastYear ||
                condition.Operator == DatePeriodItem.ThisYear ||
                condition.Operator == DatePeriodItem.NextYear)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gets the period operator based on what the date period item was
        /// </summary>
        /// <param name="iOperator">The operator to get the period from</param>
        /// <returns><seealso cref="Period"/>Period enum that represents what the operator stands for</returns>
        private static Period GetPeriodOperator(DatePeriodItem iOperator)
        {
            // Period.Any is returned both for Any and for any item not listed below.
            if (iOperator == DatePeriodItem.Any)
                return Period.Any;

            if (iOperator == DatePeriodItem.Yesterday)
                return Period.YESTERDAY;

            if (iOperator == DatePeriodItem.Today)
                return Period.TODAY;

            if (iOperator == DatePeriodItem.Tomorrow)
                return Period.TOMORROW;

            if (iOperator == DatePeriodItem.LastWeek)
                return Period.LASTWEEK;

            if (iOperator == DatePeriodItem.ThisWeek)
                return Period.THISWEEK;

            if (iOperator == DatePeriodItem.NextWeek)
                return Period.NEXTWEEK;

            if (iOperator == DatePeriodItem.LastMonth)
                return Period.LASTMONTH;

            if (iOperator == DatePeriodItem.ThisMonth)
                return Period.THISMONTH;

            if (iOperator == DatePeriodItem.NextMonth)
                return Period.NEXTMONTH;

            if (iOperator == DatePeriodItem.LastQuarter)
                return Period.LASTQUARTER;

            if (iOperator == DatePeriodItem.ThisQuarter)
                return Period.THISQUARTER;

            if (iOperator == DatePeriodItem.NextQuarter)
                return Period.NEXTQUARTER;

            if (iOperator == DatePeriodItem.LastYear)
                return Period.LASTYEAR;

            if (iOperator == DatePeriodItem.ThisYear)
                return Period.THISYEAR;

            if (iOperator == DatePeriodItem.NextYear)
                return Period.NEXTYEAR;

            return Period.Any;
        }

        /// <summary>
        /// Gets the appropriate Operator from the given DatePeriodItem from the front-end
        /// </summary>
        /// <param name="iOperator">DatePeriodItem from the front-end</param>
        /// <returns>Non-period Operator</returns>
        private static Operator GetNonPeriodOperator(DatePeriodItem iOperator)
        {
            // Any unrecognised item falls back to GreaterThanOrEqualTo. MakeCondition adds no
            // values for that operator.
            if (iOperator == DatePeriodItem.DateEquals)
                return Operator.EqualTo;

            if (iOperator == DatePeriodItem.DateAfter)
                return Operator.GreaterThan;

            if (iOperator == DatePeriodItem.DateBefore)
                return Operator.LessThan;

            if (iOperator == DatePeriodItem.DateBetween)
                return Operator.Between;

            return Operator.GreaterThanOrEqualTo;
        }

        /// <summary>
        /// Makes the condition
        /// </summary>
        /// <param name="condition">Empty condition to use for the returned condition</param>
        /// <param name="code">Operator to use for the condition</param>
        /// <param name="dateCondition">The condition to make from (unfortunately)</param>
        /// <returns>A <see cref="Condition"/> object.</returns>
        private static Condition MakeCondition(SimpleCondition condition, Operator code, DateCondition dateCondition)
        {
            // The range is worked out from the DateCondition itself, not from the code argument.
            DateTimeRange dateRange = GetDateRange(dateCondition);

            condition.Code = code;

            //These are the 3 cases for simple date operators.
            if (code == Operator.EqualTo || code == Operator.GreaterThan || code == Operator.Between)
                condition.Values.Add(dateRange.Start);

            // For Between, Values always holds start first and end second.
            if (code == Operator.LessThan || code == Operator.Between)
                condition.Values.Add(dateRange.End);

            return condition;
        }

        /// <summary>
        /// Gets the min and max for the given period.
        /// </summary>
        /// <param name="dateCondition">The date to check.</param>
        /// <returns>A <see cref="DateTimeRange"/></returns>
        private static DateTimeRange GetDateRange(DateCondition dateCondition)
        {
            DateTimeRange dateRange = new DateTimeRange(mMinDate, mMaxDate);
            DateTime start = dateRange.Start;
            DateTime end = dateRange.End;

            if (IsPeriod(dateCondition))
            {
                // Periods are resolved against local DateTime.Now at the moment of the call, so
                // the same condition shifts from day to day.
                DateTimeRange temp = GetPeriodOperator(dateCondition.Operator).GetDateRange(DateTime.Now);
                start = temp.Start;
                end = temp.End;
            }
            else
            {
                // A missing StartDate becomes DateTime.MinValue, which the clamp below raises to
                // mMinDate.
                DateTime startDate = DateTime.MinValue;
                if (dateCondition.StartDate != null)
                    startDate = (DateTime)dateCondition.StartDate;

                DateTime endDate = DateTime.MinValue;
                if (dateCondition.EndDate != null)
                    endDate = (DateTime)dateCondition.EndDate;

                switch (GetNonPeriodOperator(dateCondition.Operator))
                {
                    case Operator.Empty:
                        break;
                    case Operator.EqualTo:
                        // EqualTo uses the single start day as both bounds.
                        start = end = startDate;
                        break;
                    case Operator.GreaterThan:
                        start = startDate;
                        break;
                    case Operator.LessThan:
                        // DateBefore takes its upper bound from StartDate; EndDate is not read.
                        end = startDate;
                        break;
                    case Operator.Between:
                        start = startDate;
                        end = endDate;
                        break;
                }
            }

            // The clamp only narrows the range. A start before mMinDate is raised to it, and an
            // end after mMaxDate is lowered to it.
            if (dateRange.Start < start)
                dateRange.Start = start;

            if (dateRange.End > end)
                dateRange.End = end;

            return dateRange;
        }
    }
}
