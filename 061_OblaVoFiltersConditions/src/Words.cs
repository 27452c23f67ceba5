using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace OblaVo.Filters.Conditions
{
    /// <summary>
    /// The words of the text form of conditions: junctions ("and", "or"), operators ("equal to",
    /// "not starting with", "is not empty") and values (text in quotes, dates invariant).
    /// </summary>
    public static class Words
    {
        public static string Say(Junction junction, TextCase textCase)
        {
            return InCase(junction.ToString(), textCase);
        }

        public static string Say(Operator code, TextCase textCase)
        {
            Operator baseOperator = code & ~Operator.Boxed;
            bool negated = baseOperator != code;
            string words;
            switch (baseOperator)
            {
                case Operator.True: words = negated ? "is false" : "is true"; negated = false; break;
                case Operator.Empty:
                case Operator.Null: words = "is " + (negated ? "not " : "") + Split(baseOperator); negated = false; break;
                default: words = Split(baseOperator); break;
            }
            return InCase((negated ? "not " : "") + words, textCase);
        }

        public static string Say(object value)
        {
            if (value is string)
                return "'" + value + "'";
            if (value is DateTime)
                return ((DateTime)value).ToString(((DateTime)value).TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Split(Operator code)
        {
            // The first declared name, since the operators' other names share their values.
            string name = Array.Find(typeof(Operator).GetFields(BindingFlags.Public | BindingFlags.Static), f => (Operator)f.GetValue(null) == code).Name;
            return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
        }

        private static string InCase(string words, TextCase textCase)
        {
            return textCase == TextCase.Upper ? words.ToUpperInvariant() : words.ToLowerInvariant();
        }
    }
}
