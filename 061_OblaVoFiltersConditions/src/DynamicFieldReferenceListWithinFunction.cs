using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Checks children of the reference list. 
   /// Reference list contains child's full path, among the concatenation of ids and parent ids, so the filter is set to check the child's full path
   /// </summary>
   public class DynamicFieldReferenceListWithinFunction : DynamicFieldReferenceListFunction
   {
      public override string Name { get { return "DynamicFieldReferenceListWithin"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(bool);
      }

      /// <summary>
      /// Appending a backslash to both sides keeps matches on path segment boundaries. "A\B" and
      /// "A" itself are within "A", but "AB" is not.
      /// </summary>
      public override string Format(Type providerType, params string[] operands)
      {
         string refType = Strip(operands[0]);
         string table = GetTable(refType);
         string column = GetColumn(refType);

         return String.Format("(EXISTS(SELECT * FROM (SELECT ALL [{4}] FROM {0} WHERE ID IN(SELECT Item FROM dbo.SplitString(',', {1}.\"{2}\"))) PATHTABLE WHERE (PATHTABLE.[{4}] + '\\' LIKE REPLACE(REPLACE(REPLACE((SELECT ALL [{4}] FROM {0} WHERE [ID] = {3} ), '[', '[[]'), '_', '[_]'), '%', '[%]') + '\\%')))", table, TableAlias, Strip(operands[1]), operands[3], column); // Starts with full path
      }
   }
}
