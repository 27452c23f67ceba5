/*
 * Base for custom criteria functions that exist only as SQL: Evaluate always throws, and
 * subclasses supply Name, ResultType and Format, using the OccurrenceAlias table alias and the
 * helpers below.
 */
using System;
using DevExpress.Data.Filtering;
using System.Text.RegularExpressions;

namespace OblaVo.Filters.Conditions
{
   public abstract class DynamicFieldFunction : ICustomFunctionOperatorFormattable
   {
      protected const string TableAlias = "OccurrenceAlias";

      public abstract string Name { get; }
      public abstract Type ResultType(params Type[] operands);
      public object Evaluate(params object[] operands)
      {
         throw new NotImplementedException("Nondeterministic custom function '" + Name + "' cannot be evaluated on the client side.");
      }

      public abstract string Format(Type providerType, params string[] operands);

      protected static string Strip(string input)
      {
         // Drops the first two characters and the last one, so xxabcy gives abc; input shorter
         // than three characters throws.
         return input.Substring(2, input.Length - 3);
      }

      protected static bool IsDynamicColumn(string path)
      {
         // Matches F and 32 hex digits followed by at least one more character, anywhere in the
         // path and ignoring case.
         Match m = Regex.Match(path, @"F[0-9a-f]{32}.+$", RegexOptions.IgnoreCase);
         return m.Success;
      }

      protected static void SplitFieldAndColumnName(string fieldCol, out string field, out string column)
      {
         string path = fieldCol;
         // Splits at the last dot, so A.B.C gives field A.B and column C; without a dot the column
         // is null.
         int lastIndexOfDot = path.LastIndexOf('.');
         if (lastIndexOfDot != -1)
         {
            field = path.Substring(0, lastIndexOfDot);
            column = path.Substring(lastIndexOfDot + 1, path.Length - lastIndexOfDot - 1);
         }
         else
         {
            field = fieldCol;
            column = null;
         }
      }
   }
}
