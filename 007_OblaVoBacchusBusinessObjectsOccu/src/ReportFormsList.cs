/*
 * Loads and pages lists of report forms through the shared session, passing an optional search
 * condition as criteria. Each instance registers and subscribes when it is built, including the
 * empty lists handed out by GetNewList. The overrides supply the base class with the select fields
 * shared with ReportFormBase, the per-row factory, a new empty list and the "ReportForm" fetch
 * context.
 */
using System;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using Csla;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// Root list of <see cref="ReportForm"/> objects.
  /// </summary>
  [Serializable]
  [Subscribe("ReportForm")]
  [Register("___ALL_EVENTS___")]
  public class ReportFormsList : BacchusRootListBase<ReportFormsList, ReportForm>
  {
    #region Construction

    private ReportFormsList()
    {
      // Runs for every instance, including those created by the factory methods and by GetNewList.
      RegisterAndSubscribe();
    }

    #endregion

    #region Factory Methods

    public static ReportFormsList NewReportFormsList()
    {
      return new ReportFormsList();
    }

    public static ReportFormsList GetReportFormsList()
    {
      // Passes a null condition to the overload below.
      return GetReportFormsList(null);
    }

    public static ReportFormsList GetReportFormsList(Condition searchCondition)
    {
      return (ReportFormsList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(ReportFormsList)));
    }

    public static void PageReportFormsList(Condition condition, ListPagedCallback listPaged, object state)
    {
      // The callback and the caller's state object are passed on to the session's PageList
      // together with the criteria.
      Session.Instance().PageList(new DefaultCriteria(condition, typeof(ReportFormsList)), listPaged, state);
    }

    #endregion

    #region Data Access

    protected override FieldCollection GetSelectFields()
    {
      // Reuses the ReportForm field list, so the selected columns and their order follow
      // GetPropertiesForType.
      return ReportFormBase<ReportForm>.GetSelectProperties();
    }

    protected override ReportForm PopulateObject(SafeDataReader reader)
    {
      return ReportForm.GetReportForm(reader);
    }

    protected override ReportFormsList GetNewList()
    {
      return NewReportFormsList();
    }

    protected override string GetFetchContext()
    {
      // This matches the field prefix used in the select list and the name in the Subscribe
      // attribute.
      return "ReportForm";
    }

    #endregion
  }
}
