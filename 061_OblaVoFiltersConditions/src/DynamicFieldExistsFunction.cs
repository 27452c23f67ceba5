/*
 * Formats a SQL EXISTS test for an OccurrenceField row of the aliased occurrence whose ElementName
 * is the field part of the first stripped operand. A stripped operand A.B gives ElementName A, the
 * column part is ignored, and an operand without a dot is used whole.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Determines if a dynamic field is set or not 
   /// </summary>
   public class DynamicFieldExistsFunction : DynamicFieldFunction
   {
      public override string Name { get { return "DynamicFieldExists"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(bool);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         string fieldNameOperand = Strip(operands[0]);
         string fieldIdName;
         string colName;
         SplitFieldAndColumnName(fieldNameOperand, out fieldIdName, out colName);
         return String.Format("EXISTS (select 1 from OccurrenceField where OccurrenceId = {0}.ID AND ElementName = '{1}')", TableAlias, fieldIdName);
      }
   }
}
