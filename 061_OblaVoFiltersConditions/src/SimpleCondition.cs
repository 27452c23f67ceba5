using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using OblaVo.Metadata;
using OblaVo.Utilities;
using Velnozo.SQL;

namespace OblaVo.Filters.Conditions
{
    /// <summary>
    /// One test of a field: "FieldName Code Values", for example "Person.ID equal to 5". The data
    /// type is read from the lookup values when the condition is translated, unless it is set here.
    /// </summary>
    [Serializable()]
    public class SimpleCondition : Condition
    {
        #region Constructors
        public SimpleCondition()
        {
        }

        public SimpleCondition(string fieldName)
        {
            mFieldName = fieldName;
        }

        public SimpleCondition(string fieldName, char symbol, params object[] values)
            : this(fieldName, symbol.ToString(), values)
        {
        }

        public SimpleCondition(string fieldName, string symbol, params object[] values)
            : this(fieldName, Verb.Parse(symbol), values)
        {
        }

        public SimpleCondition(string fieldName, Operator code, params object[] values)
        {
            mFieldName = fieldName;
            mCode = code;
            if (values != null)
                mValues.AddRange(values);
        }
        #endregion

        #region Properties
        public string FieldName { get { return mFieldName; } set { mFieldName = value; } }

        public Operator Code { get { return mCode; } set { mCode = value; } }

        public ArrayList Values { get { return mValues; } set { mValues = value ?? new ArrayList(); } }

        public DataType DataType { get { return mDataType; } set { mDataType = value; } }

        public Quantifier Quantifier { get { return mQuantifier; } set { mQuantifier = value; } }

        public object GetValue(int index)
        {
            return mValues[index];
        }
        #endregion

        public override void Invert()
        {
            mCode ^= Operator.Boxed;
        }

        protected override bool IsNull
        {
            get { return String.IsNullOrEmpty(mFieldName); }
        }

        /// <summary>
        /// "Field verb value", "Field verb value1 and value2", or the bare field name when no
        /// operator is set (so a lone "*" stays "*").
        /// </summary>
        public override string ToString(Format flags)
        {
            if (mCode == 0)
                return mFieldName ?? String.Empty;

            StringBuilder result = new StringBuilder(mFieldName).Append(' ').Append(Words.Say(mCode, TextCase.Lower));
            for (int i = 0; i < mValues.Count; i++)
                result.Append(i == 0 ? " " : " and ").Append(Words.Say(mValues[i]));
            return result.ToString();
        }

        /// <summary>
        /// Tests the field's entry in data. A field that data does not hold is not tested, so the
        /// condition passes. Periods and date-only values stand for whole days.
        /// </summary>
        public override bool Evaluate(IDictionary data)
        {
            if (IsNull || data == null || !data.Contains(mFieldName))
                return true;

            Operator baseOperator = mCode & ~Operator.Boxed;
            bool result = Test(baseOperator, data[mFieldName]);
            return (baseOperator == mCode) ? result : !result;
        }

        private bool Test(Operator op, object x)
        {
            if (x is DBNull) x = null;
            switch (op)
            {
                case Operator.Null: return x == null;
                case Operator.Empty: return x == null || x.ToString().Length == 0;
                case Operator.True: return x != null && Convert.ToBoolean(x);
                case Operator.XmlFieldExists: return true;
            }
            if (x == null || mValues.Count == 0)
                return false;

            object first = mValues[0];
            switch (op)
            {
                case Operator.StartingWith: return x.ToString().StartsWith(first.ToString(), StringComparison.OrdinalIgnoreCase);
                case Operator.EndingWith: return x.ToString().EndsWith(first.ToString(), StringComparison.OrdinalIgnoreCase);
                case Operator.Containing: return x.ToString().IndexOf(first.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
                case Operator.Like:
                    string pattern = "^" + Regex.Escape(first.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(x.ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            if (x is DateTime)
            {
                // As in the translator, Within, UpTo and Since without a Period mean today.
                object last = mValues[mValues.Count - 1];
                DateTime date = (DateTime)x, start, end, lastStart, lastEnd;
                Span(first, out start, out end);
                Span((last is Period || op == Operator.Between) ? last : DateTime.Today, out lastStart, out lastEnd);
                switch (op)
                {
                    case Operator.EqualTo: return date >= start && UpToEnd(date, start, end);
                    case Operator.LessThan: return date < start;
                    case Operator.GreaterThan: return !UpToEnd(date, start, end);
                    case Operator.Between: return date >= start && UpToEnd(date, lastStart, lastEnd);
                    case Operator.Within: return date >= lastStart && UpToEnd(date, lastStart, lastEnd);
                    case Operator.UpTo: return UpToEnd(date, lastStart, lastEnd);
                    case Operator.Since: return date >= lastStart;
                }
            }

            switch (op)
            {
                case Operator.EqualTo:
                case Operator.Within: return Compare(x, first) == 0;
                case Operator.LessThan: return Compare(x, first) < 0;
                case Operator.GreaterThan: return Compare(x, first) > 0;
                case Operator.Between: return Compare(x, first) >= 0 && Compare(x, mValues[mValues.Count - 1]) <= 0;
            }
            return false;
        }

        /// <summary>
        /// The span a date value stands for, end excluded: a Period its days from now, a date with
        /// no time part that whole day. A date with a time is an instant, where start equals end.
        /// </summary>
        private static void Span(object value, out DateTime start, out DateTime end)
        {
            Period period = value as Period;
            if (period != null)
            {
                DateTimeRange range = period.GetDateRange(DateTime.Now);
                start = range.Start;
                end = range.End.AddDays(1);
                return;
            }
            start = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            end = (start.TimeOfDay == TimeSpan.Zero) ? start.AddDays(1) : start;
        }

        private static bool UpToEnd(DateTime date, DateTime start, DateTime end)
        {
            return (start == end) ? date <= end : date < end;
        }

        private static int Compare(object x, object value)
        {
            if (value == null)
                return 1;
            if (x.GetType() != value.GetType() && x is IConvertible && value is IConvertible)
                value = Convert.ChangeType(value, x.GetType(), CultureInfo.InvariantCulture);
            return Comparer.DefaultInvariant.Compare(x, value);
        }

        #region private
        private string mFieldName = String.Empty;
        private Operator mCode;
        private ArrayList mValues = new ArrayList();
        private DataType mDataType = DataType.Unknown;
        private Quantifier mQuantifier;
        #endregion
    }
}
