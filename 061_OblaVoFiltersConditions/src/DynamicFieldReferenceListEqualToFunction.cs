/*
 * Formats an EXISTS test that splits the occurrence field's comma-separated ID list with
 * dbo.SplitString, keeps the IDs present in the mapped table and checks whether any equals
 * operands[3]. A stored list 3,7 and the value 7 match when row 7 exists in that table.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Checks the whole reference list, i.e.full path
   /// </summary>
   public class DynamicFieldReferenceListEqualToFunction : DynamicFieldReferenceListFunction
   {
      public override string Name { get { return "DynamicFieldReferenceListEqualTo"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(bool);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         string refType = Strip(operands[0]);
         string table = GetTable(refType);

         return String.Format("EXISTS(SELECT * FROM (SELECT ALL [ID] FROM {0} WHERE ID IN( SELECT Item AS ID from dbo.SplitString(',', ( {1}.\"{2}\" )))) IDTABLE WHERE (IDTABLE.[ID] = {3} ))", table, TableAlias, Strip(operands[1]), operands[3]); // Equal full path
      }
   }
}
