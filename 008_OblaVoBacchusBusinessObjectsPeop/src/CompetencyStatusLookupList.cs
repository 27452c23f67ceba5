/*
 * Holds a read-only lookup list of competency statuses, filled with ROCompetencyStatus items from
 * the "SelectCompetencyStatuss" procedure. There are two fetch paths. With no condition the list
 * uses DefaultCriteria. With a search condition it uses DynamicCriteria. Each returned list is
 * subscribed to the "CompetencyStatus" channel. NewROFromRootObject turns a quick-added editable
 * CompetencyStatus into a read-only entry.
 */
using System;

using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;



namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable]
  public class CompetencyStatusLookupList : BacchusLookupCollectionBase
  {
    #region Constructor
    private CompetencyStatusLookupList() { }
    #endregion

    public ROCompetencyStatus this[int index]
    {
      get { return this.List[index] as ROCompetencyStatus; }
    }

    public static CompetencyStatusLookupList NewCompetencyStatusLookupList()
    {
      CompetencyStatusLookupList TmpList = new CompetencyStatusLookupList();

      TmpList.RegisterToChannel("CompetencyStatus");
      return TmpList;
    }

    /// <summary>
    /// The unfiltered fetch uses DefaultCriteria with only the type. The filtered overload below
    /// switches to DynamicCriteria.
    /// </summary>
    public static CompetencyStatusLookupList GetCompetencyStatusLookupList()
    {
      CompetencyStatusLookupList TmpList = Session2.Instance().GetList(
        new DefaultCriteria(typeof(CompetencyStatusLookupList))) as CompetencyStatusLookupList;

      TmpList.RegisterToChannel("CompetencyStatus");
      return TmpList;
    }

    public static CompetencyStatusLookupList GetCompetencyStatusLookupList(Condition searchCondition)
    {
      CompetencyStatusLookupList TmpList = Session2.Instance().GetList(
        new DynamicCriteria(searchCondition,typeof(CompetencyStatusLookupList))) as CompetencyStatusLookupList;

      TmpList.RegisterToChannel("CompetencyStatus");
      return TmpList;
    }

    /// <summary>
    /// The lookup is always flat, whatever the base does.
    /// </summary>
    public override bool IsHierarchical
    {
      get { return false; }
    }

    protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
    {
      return ROCompetencyStatus.GetSelectProperties();
    }

    /// <summary>
    /// The textBased flag is passed on, so the read-only item decides whether to read by name or by
    /// position.
    /// </summary>
    protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
    {
      return ROCompetencyStatus.GetROCompetencyStatus(reader, textBased);
    }

    protected override string FetchContext
    {
      get { return "CompetencyStatus"; }
    }
    protected  override string FetchSprocName
    {
      get{return "SelectCompetencyStatuss";}
    }

    /// <summary>
    /// Only a CompetencyStatus is converted. Any other quick-added object returns null.
    /// </summary>
    protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
    {
      if(quickAddedObject is CompetencyStatus)
        return ROCompetencyStatus.NewROCompetencyStatus(quickAddedObject as CompetencyStatus);

      return null;
    }
  }
}
