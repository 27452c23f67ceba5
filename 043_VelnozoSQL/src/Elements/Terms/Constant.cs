/*
 * Writes a literal .NET value as SQL text. Each type gets its own form: bools become 1 or 0, enums
 * become their underlying number, and chars and strings are quoted with embedded quotes doubled. A
 * DateTime is quoted in a compact format, and anything else is converted with the invariant
 * culture. Because a constant belongs to no query, QueryBuilder is null.
 */
#region Using Directives

using System;
using System.Globalization;

using OblaVo.Utilities;


#endregion

namespace Velnozo.SQL.Elements.Terms
{
    public class Constant : Term
    {
        #region Constructors

        public Constant(object value)
        {
            Value = value;
        }

        #endregion

        /// <summary>
        /// A date with no time part uses "yyyyMMdd", for example 20240105. Otherwise the time is
        /// appended, as in "20240105 13:45:00". The invariant culture keeps decimal separators
        /// culture-neutral, so 1.5 stays "1.5".
        /// </summary>
        private string AsString
        {
            get
            {
                if (Value == null)
                {
                    return "NULL";
                }
                else if (Value is DateTime)
                {
                    DateTime t = (DateTime)Value;
                    return t.ToString(t.TimeOfDay == TimeSpan.Zero ? "yyyyMMdd" : "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    return Convert.ToString(Value, CultureInfo.InvariantCulture);
                }
            }
        }

        public override DataKind DataKind => Utils.ToDataKind(Value);

        public override Type DataType => Value?.GetType() ?? null;

        private bool IsString => Value is char || Value is string;

        public override QueryBuilder QueryBuilder
        {
            get
            {
                return null;
            }
        }

        public object Value
        {
            get;
            set;
        }

        #region Protected

        protected override SqlBuilder Write(SqlBuilder s)
        {
            // The bool check runs first, so true becomes 1 and false becomes 0, never the text
            // True or False.
            if (Value is bool)
            {
                return s.Add("{0}", ((bool)Value) ? 1 : 0);
            }
            if (Value is Enum)
            {
                // Enums are written as the numeric value of their underlying type.
                return s.Add("{0}", Convert.ChangeType(Value, Enum.GetUnderlyingType(Value.GetType()), CultureInfo.InvariantCulture));
            }
            else if (IsString)
            {
                // Quote doubling keeps the literal closed: O'Brien becomes 'O''Brien'.
                return s.Add("'{0}'", AsString.Replace("'", "''"));
            }
            else if (Value is DateTime)
            {
                return s.Add("'{0}'", AsString);
            }
            else
            {
                // A null value writes NULL here.
                return s.Add(AsString);
            }
        }

        #endregion
    }
}
