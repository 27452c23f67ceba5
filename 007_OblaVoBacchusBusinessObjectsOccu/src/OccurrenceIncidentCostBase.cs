/*
 * Holds one incident cost row: a cost-category key, that category's display name and a money
 * amount. A row is loaded from a reader by column name, then the base fetch runs and child
 * collections are reset. Saves build their parameter list by update type, and CopyValuesFrom takes
 * values from a refreshed copy. Setters raise PropertyHasChanged only when the new value differs
 * from the stored one.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// Generated base class.
  /// </summary>
  [Serializable]
  public abstract class OccurrenceIncidentCostBase<T> : BacchusBusinessBase<T> where T: OccurrenceIncidentCostBase<T>
  {
    #region Properties

    /// <summary>
    /// Starts at -1 until a category is set or fetched.
    /// </summary>
    protected int mCostCategoryID = -1;
    /// <summary>
    /// Get or sets the ID of the cost category this cost refers to.
    /// </summary>
    [ReferenceTypeName("IncidentCostCategory")]
    public virtual int CostCategoryID
    {
      get { return mCostCategoryID; }
      set
      {
        if (value != mCostCategoryID)
        {
          mCostCategoryID = value;
          PropertyHasChanged("CostCategoryID");
        }
      }
    }

    /// <summary>
    /// Read-only here, so it is filled only by FetchViaColumnNames and CopyValuesFrom.
    /// </summary>
    protected string mCostCategoryName = String.Empty;
    /// <summary>
    /// Get the name of the cost category this cost refers to.
    /// </summary>
    [Visibility(VisibilityTargets.Display)]
    [SystemKeyField("CostCategoryID")]
    public virtual string CostCategoryName
    {
      get { return mCostCategoryName; }
    }

    /// <summary>
    /// Zero with a scale of 2, so it shows as 0.00 rather than 0.
    /// </summary>
    protected decimal mCost = new Decimal(0, 0, 0, false, 2);
    /// <summary>
    /// Get or sets the estimated cost.
    /// </summary>
    [Visibility(VisibilityTargets.Display)]
    public virtual decimal Cost
    {
      get { return mCost; }
      set
      {
        if (value != mCost)
        {
          mCost = value;
          PropertyHasChanged("Cost");
        }
      }
    }

    #endregion


    /// <summary>
    /// The textBased argument is not used: column values are read first, then the base fetch always
    /// runs with true.
    /// </summary>
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      FetchViaColumnNames(reader);
      base.Fetch(reader, true);
      ResetChildCollections();
    }

    /// <summary>
    /// Do fetch using column names instead of indexes.
    /// </summary>
    protected virtual void FetchViaColumnNames(SafeDataReader reader)
    {
      SetID(reader.GetInt32("ID"));
      SetParentID(reader.GetInt32("IncidentID"));
      mCostCategoryID = reader.GetInt32("CostCategoryID");
      mCostCategoryName = reader.GetString("CostCategoryName");
      mCost = reader.GetDecimal("Cost");
      // Copies 8 bytes of the Version column into VersionString, starting at offset 0.
      reader.GetBytes("Version", 0, VersionString, 0, 8);
    }

    protected override void ReFetch()
    {
    }

    /// <summary>
    /// Delete uses the base parameters. Modify sends ID, IncidentID, CostCategoryID and Cost (four
    /// parameters), while Insert sends the last three.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      // For retrieves, let mama do all the work
      if (updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      var lParametersCollection = new Collection<IDataParameter>();
      // For insert, the Id param is not needed
      if (updateType == BusinessBaseUpdateType.Modify)
        lParametersCollection.Add(ConnectionFactory.GetParameter("ID", ID));
      lParametersCollection.Add(ConnectionFactory.GetParameter("IncidentID", ParentID));
      lParametersCollection.Add(ConnectionFactory.GetParameter("CostCategoryID", mCostCategoryID));
      lParametersCollection.Add(ConnectionFactory.GetParameter("Cost", mCost));

      return lParametersCollection;
    }

    /// <summary>
    /// A null copy leaves every field unchanged. Fields are assigned directly, so no change
    /// notification is raised.
    /// </summary>
    protected override void CopyValuesFrom(T refreshed)
    {
      if (refreshed == null)
        return;

      mCostCategoryID = refreshed.CostCategoryID;
      mCostCategoryName = refreshed.CostCategoryName;
      mCost = refreshed.Cost;
    }

    /// <summary>
    /// Derived classes call this first and then add their own rules, for example the
    /// duplicate-category check.
    /// </summary>
    protected override void AddClientSideRules()
    {
      ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("CostCategoryID", "Cost Category"));
    }
  }
}
