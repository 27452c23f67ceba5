/*
 * Plain data holder for a common table expression: fetch context, field collection, search
 * condition, and the user and department IDs.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.QueryBuilder;
using OblaVo.Utilities;

namespace OblaVo.Filters.Conditions
{
   public class CommonTableExpression
   {
      public string FetchContext { get; set; }
      public FieldCollection Fields { get; set; }
      public Condition SearchCondition { get; set; }
      public int UserID { get; set; }
      public int DepartmentID { get; set; }
   }
}
