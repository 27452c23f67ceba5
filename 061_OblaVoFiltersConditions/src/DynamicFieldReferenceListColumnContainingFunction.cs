/*
 * Formats an EXISTS test that the reference row linked from the occurrence's field contains the
 * value anywhere in a column. operands[0] names the reference type and operands[1] a field and
 * column, both stripped; operands[3] is used unstripped as a SQL expression. Its [, _ and % are
 * escaped so they match literally.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   /// <summary>
   /// Checks any element, i.e.column, of the reference list
   /// </summary>
   public class DynamicFieldReferenceListColumnContainingFunction : DynamicFieldReferenceListColumnFunction
   {
      public override string Name { get { return "DynamicFieldReferenceListColumnContaining"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(bool);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         string refType = Strip(operands[0]);
         string table = GetTable(refType);
         string fieldColumn = Strip(operands[1]);
         string fieldName;
         string colName;
         // The field column must contain a dot, otherwise colName is null and the comparison below
         // throws.
         SplitFieldAndColumnName(fieldColumn, out fieldName, out colName);
         string col = GetColumn(refType);
         // The type's main column, such as FullName for Person, is read directly; any other name
         // is read from the AdditionalColumns XML Column element with that name attribute.
         if (colName.CompareTo(col) == 0)
         {
            return String.Format("(EXISTS(SELECT * FROM (SELECT ALL [{4}] FROM {0} WHERE {1}.\"{2}\" = ID) PATHTABLE WHERE (PATHTABLE.[{4}] LIKE '%' + REPLACE(REPLACE(REPLACE({3}, '[', '[[]'), '_', '[_]'), '%', '[%]') + '%')))", table, TableAlias, fieldName, operands[3], colName); // Contains value
         }
         else
         {
            return String.Format("(EXISTS(SELECT * FROM (SELECT ALL [AdditionalColumns] FROM {0} WHERE AdditionalColumns IS NOT NULL AND {1}.\"{2}\" = ID) COLTABLE WHERE (COLTABLE.AdditionalColumns.value('(/AdditionalData/Column[@name = ''{4}''])[1]','NVARCHAR(MAX)') LIKE '%' + REPLACE(REPLACE(REPLACE({3}, '[', '[[]'), '_', '[_]'), '%', '[%]') + '%')))", table, TableAlias, fieldName, operands[3], colName); // Contains value
         }
      }
   }
}
