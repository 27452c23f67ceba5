using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;

namespace OblaVo.Filters.Conditions
{
    /// <summary>
    /// FullTextContains(column, 'word AND word'): SQL Server's full-text CONTAINS. Evaluated in
    /// memory, every AND-joined term must occur in the text (a byte array is read as UTF-8),
    /// ignoring case.
    /// </summary>
    public sealed class FullTextContainsFunction : ICustomFunctionOperatorFormattable
    {
        public const string FunctionName = "FullTextContains";

        public string Format(Type providerType, params string[] operands)
        {
            // Only the SQL Server provider is supported; any other provider throws when the
            // criteria is turned into SQL.
            if (typeof(MSSqlConnectionProvider).IsAssignableFrom(providerType))
            {
                // The operands are already formatted SQL. The search operand goes in unchanged, so
                // its text must be valid CONTAINS syntax.
                return string.Format("CONTAINS({0}, {1})", operands[0], operands[1]);
            }
            else
                throw new NotSupportedException(string.Format("The FullTextContains function does not support the {0} provider", providerType.Name));
        }

        public object Evaluate(params object[] operands)
        {
            byte[] data = operands[0] as byte[];
            // A byte array is decoded as UTF-8. Any other non-string operand becomes null and so
            // evaluates to false.
            string text = (data != null) ? Encoding.UTF8.GetString(data) : operands[0] as string;
            string search = operands[1] as string;
            // An empty or whitespace search evaluates to false rather than matching everything.
            if (text == null || string.IsNullOrWhiteSpace(search))
            {
                return false;
            }

            // For example, 'fire AND "smoke alarm"' splits into fire and "smoke alarm". The quotes
            // are trimmed, and each term must occur as a case-insensitive substring. Only AND is
            // recognised as an operator.
            return Regex.Split(search.Trim(), @"\s+AND\s+", RegexOptions.IgnoreCase)
                .All(term => text.IndexOf(term.Trim('"'), StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public string Name
        {
            get { return FunctionName; }
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(bool);
        }
    }
}
