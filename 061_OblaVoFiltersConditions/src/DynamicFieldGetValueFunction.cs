using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Retrieves the value of a dynamic field as a custom scalar value(if no Format function is applied)
   /// </summary>
   public class DynamicFieldGetValueFunction : DynamicFieldFunction
   {
      public override string Name { get { return "DynamicFieldGetValue"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(string);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         // Emits a bare column reference that other SQL can wrap. The declared type is string
         // whatever the column holds.
         return String.Format("{0}.\"{1}\"", TableAlias, Strip(operands[0]));
      }

   }
}
