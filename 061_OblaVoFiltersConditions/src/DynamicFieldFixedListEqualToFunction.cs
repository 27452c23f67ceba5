/*
 * Wraps the aliased column's comma list in commas and requires the third stripped operand to sit
 * between two commas, so with the list red,blue the value blue matches and blu does not.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Checks the whole fixed list
   /// </summary>
   public class DynamicFieldFixedListEqualToFunction : DynamicFieldFunction
   {
      public override string Name { get { return "DynamicFieldFixedListEqualTo"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(bool);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         return String.Format("(',' + {0}.\"{1}\" + ',' LIKE N'%,{2},%')", TableAlias, Strip(operands[0]), Strip(operands[2]));
      }
   }
}
