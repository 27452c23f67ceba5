/*
 * Holds an editable collection of competency statuses, built on the managed list base. The base
 * calls the overrides here to create items, select columns, fill objects from reader rows and name
 * the fetch context. Each factory path subscribes the list to the "CompetencyStatus" channel
 * before returning it.
 */
using System;
using System.Collections;

using OblaVo.Filters.Conditions;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;



namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable]
  public class CompetencyStatusList : ManagedListBase
  {
    private CompetencyStatusList() { }

    public CompetencyStatus this[int index]
    {
      get { return this.List[index] as CompetencyStatus; }
    }

    public void Add(CompetencyStatus type)
    {
      base.Add(type);
    }

    public void Remove(CompetencyStatus type)
    {
      base.Remove(type);
    }

    public bool Contains(CompetencyStatus type)
    {
      return base.Contains(type);
    }

    public static CompetencyStatusList NewCompetencyStatusList()
    {     
      CompetencyStatusList TmpList = new CompetencyStatusList();
      TmpList.RegisterToChannel("CompetencyStatus");
      return TmpList;
    }

    /// <summary>
    /// Passing a null condition asks the session for the list without a filter.
    /// </summary>
    public static CompetencyStatusList GetCompetencyStatusList()
    {
      return GetCompetencyStatusList(null);
    }

    /// <summary>
    /// The session returns the list for these criteria, and the list is subscribed to the channel
    /// only after it is fetched.
    /// </summary>
    public static CompetencyStatusList GetCompetencyStatusList(Condition searchCondition)
    {
      CompetencyStatusList TmpList = Session2.Instance().GetList(
        new DefaultCriteria(searchCondition,typeof(CompetencyStatusList))) as CompetencyStatusList;
      TmpList.RegisterToChannel("CompetencyStatus");
      return TmpList;
    }

    /// <summary>
    /// Creates a status with a new ID but does not add it to this list.
    /// </summary>
    public override ManagedListItemBase AddNew()
    {
      return CompetencyStatus.NewCompetencyStatus();
    }

    /// <summary>
    /// The select columns come from CompetencyStatus, so they stay in step with the positions its
    /// Fetch reads.
    /// </summary>
    protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
    {
      return CompetencyStatus.GetSelectProperties();
    }

    protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
    {
      return CompetencyStatus.GetCompetencyStatus(reader);
    }

    protected override BacchusRootCollectionBase2 GetNewList()
    {
      return CompetencyStatusList.NewCompetencyStatusList();
    }

    protected override string GetFetchContext()
    {
      return "CompetencyStatus";
    }

    /// <summary>
    /// The parent item is ignored, so children are always the full unfiltered list.
    /// </summary>
    protected override IList DoFetchChildren(IReferenceItem parentItem)
    {
      return CompetencyStatusList.GetCompetencyStatusList();
    }

    /// <summary>
    /// The parent ID is ignored in the same way, and the full list is returned.
    /// </summary>
    protected override ManagedListBase DoFetchChildren(int parentID)
    {
      return CompetencyStatusList.GetCompetencyStatusList();
    }
  }
}
