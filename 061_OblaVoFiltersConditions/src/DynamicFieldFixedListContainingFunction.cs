/*
 * Wraps the aliased column's comma list in commas and matches the third stripped operand anywhere
 * between them, so with the list red,blue the value lu matches ',red,blue,'. The second operand is
 * not used.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Checks any element of the fixed list
   /// </summary>
   public class DynamicFieldFixedListContainingFunction : DynamicFieldFunction
   {
      public override string Name { get { return "DynamicFieldFixedListContaining"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(bool);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         return String.Format("(',' + {0}.\"{1}\" + ',' LIKE N'%,%{2}%,%')", TableAlias, Strip(operands[0]), Strip(operands[2]));
      }
   }
}
