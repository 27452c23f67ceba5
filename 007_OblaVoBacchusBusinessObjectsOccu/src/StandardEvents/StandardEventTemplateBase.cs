/*
 * A reusable base for standard event template objects: it holds a title, a description, owner,
 * priority and department IDs with their display names, and two child lists, risk assessments and
 * classifications. Loading reads one main row, by column name or by ordinal, and then
 * `FetchChildCollectionsFromReader` reads the next two result sets of the same reader into the
 * child lists. Saving builds stored-procedure parameters from the scalar fields and then saves
 * each child list that is not null. `CopyValuesFrom` refreshes the scalar fields from another
 * instance. Validation rules cover only `Title` and `Description`.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
  /// <summary>
  /// The self-referencing type parameter lets `CopyValuesFrom` take the concrete subclass and read
  /// its properties without a cast.
  /// </summary>
  [Serializable]
  public abstract class StandardEventTemplateBase<T>
      : BacchusCachableBase<T> where T : StandardEventTemplateBase<T>
  {
    [Visibility(VisibilityTargets.Reporting)]
    public virtual string Title
    {
      get { return mTitle; }
      // The setter calls `PropertyHasChanged` only when the value really differs, so assigning the
      // current value again raises no change notification and runs no rule check. The other
      // setters in this class follow the same pattern.
      set
      {
        if (value != mTitle)
        {
          mTitle = value;
          PropertyHasChanged("Title");
        }
      }
    }

    [Visibility(VisibilityTargets.Reporting)]
    public virtual string Description
    {
      get { return mDescription; }
      set
      {
        if (value != mDescription)
        {
          mDescription = value;
          PropertyHasChanged("Description");
        }
      }
    }

    [ReferenceTypeName("Person")]
    public virtual int OwnerPersonID
    {
      get { return mOwnerPersonID; }
      set
      {
        if (value != mOwnerPersonID)
        {
          mOwnerPersonID = value;
          PropertyHasChanged("OwnerPersonID");
        }
      }
    }

    /// <summary>
    /// The setter is virtual, so a subclass can tie this flag to other fields.
    /// </summary>
    protected bool mCreatorIsOwner = false;
    [Visibility(VisibilityTargets.Reporting)]
    public virtual bool CreatorIsOwner
    {
      get { return mCreatorIsOwner; }
      set
      {
        if (value != mCreatorIsOwner)
        {
          mCreatorIsOwner = value;
          PropertyHasChanged("CreatorIsOwner");
        }
      }
    }

    /// <summary>
    /// There is no setter. Within this class the value is filled only by a fetch or by
    /// `CopyValuesFrom`, so changing `OwnerPersonID` leaves this name stale until the object is
    /// reloaded.
    /// </summary>
    [Visibility(VisibilityTargets.Reporting)]
    [SystemKeyField("OwnerPersonID")]
    public virtual string OwnerPersonName
    {
      get { return mOwnerPersonName; }
    }

    [ReferenceTypeName("OccurrenceIncidentPriority")]
    public virtual int PriorityID
    {
      get { return mPriorityID; }
      set
      {
        if (value != mPriorityID)
        {
          mPriorityID = value;
          PropertyHasChanged("PriorityID");
        }
      }
    }

    [Visibility(VisibilityTargets.Reporting)]
    [SystemKeyField("PriorityID")]
    public virtual string PriorityName
    {
      get { return mPriorityName; }
    }

    [ReferenceTypeName("Department")]
    public virtual int DepartmentID
    {
      get { return mDepartmentID; }
      set
      {
        if (value != mDepartmentID)
        {
          mDepartmentID = value;
          PropertyHasChanged("DepartmentID");
        }
      }
    }

    [Visibility(VisibilityTargets.Reporting)]
    [SystemKeyField("DepartmentID")]
    public virtual string DepartmentDescription
    {
      get { return mDepartmentDescription; }
    }

	/// <summary>
	/// The list is created empty here, so a new template has a list to add to before any fetch.
	/// `ResetChildCollections` can later set it to null.
	/// </summary>
	[RegisterNotify("___ALL_EVENTS___")]
	protected StandardEventTemplateRiskAssessmentsCollection mRiskAssessments = StandardEventTemplateRiskAssessmentsCollection.NewStandardEventTemplateRiskAssessmentsCollection();
	[Visibility(VisibilityTargets.Reporting)]
	public virtual StandardEventTemplateRiskAssessmentsCollection RiskAssessments
	{
		get
		{
			return mRiskAssessments;
		}
	}

    [RegisterNotify("___ALL_EVENTS___")]
    protected StandardEventTemplateClassificationsCollection mClassifications =
		StandardEventTemplateClassificationsCollection.NewStandardEventTemplateClassificationsCollection();
    [Visibility(VisibilityTargets.Reporting)]
    public virtual StandardEventTemplateClassificationsCollection Classifications
    {
      get
      {
        return mClassifications;
      }
    }
    #region Get Fields

    /// <summary>
    /// Selects the standard column set under the "StandardEventTemplate" prefix. Subclasses can
    /// call `GetPropertiesForType` with their own prefix.
    /// </summary>
    public static FieldCollection GetSelectProperties()
    {
      return GetPropertiesForType("StandardEventTemplate");
    }

    /// <summary>
    /// The field order must match the ordinals in `FetchViaIndex`. For example,
    /// `OwnerPersonID.FullName` is the sixth field and ordinal 5 fills `mOwnerPersonName`, and
    /// `Version` is the eleventh field, read at ordinal 10. Reordering one side without the other
    /// loads values into the wrong fields.
    /// </summary>
    protected static FieldCollection GetPropertiesForType(string typeName)
    {
      FieldCollection fields = new FieldCollection();
      fields.Add(new Field(String.Format("{0}.ID", typeName)));
      fields.Add(new Field(String.Format("{0}.Title", typeName)));
      fields.Add(new Field(String.Format("{0}.Description", typeName)));
      fields.Add(new Field(String.Format("{0}.OwnerPersonID", typeName)));
      fields.Add(new Field(String.Format("{0}.CreatorIsOwner", typeName)));
      fields.Add(new Field(String.Format("{0}.OwnerPersonID.FullName",typeName)));
      fields.Add(new Field(String.Format("{0}.PriorityID", typeName)));
      fields.Add(new Field(String.Format("{0}.PriorityID.Name", typeName)));
      fields.Add(new Field(String.Format("{0}.DepartmentID", typeName)));
      fields.Add(new Field(String.Format("{0}.DepartmentID.CalculatedPath", typeName)));
      fields.Add(new Field(String.Format("{0}.Version", typeName)));
      return fields;
    }
    #endregion // Get Fields

    #region Data Access
    /// <summary>
    /// This class's own columns are read first, then `base.Fetch` runs with the same reader and
    /// flag.
    /// </summary>
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      if (textBased)
        FetchViaColumnNames(reader);
      else
        FetchViaIndex(reader);

      base.Fetch(reader, textBased);
    }

    protected virtual void FetchViaColumnNames(SafeDataReader reader)
    {
     
      SetID(reader.GetInt32("ID"));
      mTitle = reader.GetString("Title");
      mDescription = reader.GetString("Description");
      mOwnerPersonID = reader.GetInt32("OwnerPersonID");
      mCreatorIsOwner = reader.GetBoolean("CreatorIsOwner");
      mOwnerPersonName = reader.GetString("OwnerPersonName");
      mPriorityID = reader.GetInt32("PriorityID");
      mPriorityName = reader.GetString("PriorityName");
      mDepartmentID = reader.GetInt32("DepartmentID");
      mDepartmentDescription = reader.GetString("DepartmentDescription");
      // Copies the first 8 bytes of the `Version` column into the `VersionString` buffer, starting
      // at offset 0.
      reader.GetBytes("Version", 0, VersionString, 0, 8); 
    }

    protected virtual void FetchViaIndex(SafeDataReader reader)
    {
      SetID(reader.GetInt32(0));
      mTitle = reader.GetString(1);
      mDescription = reader.GetString(2);
      mOwnerPersonID = reader.GetInt32(3);
      mCreatorIsOwner = reader.GetBoolean(4);
      mOwnerPersonName = reader.GetString(5);
      mPriorityID = reader.GetInt32(6);
      mPriorityName = reader.GetString(7);
      mDepartmentID = reader.GetInt32(8);
      mDepartmentDescription = reader.GetString(9);
      reader.GetBytes(10, 0, VersionString, 0, 8); 
    }

    /// <summary>
    /// The order of result sets is fixed: the first `NextResult` moves to the risk assessment rows
    /// and the second to the classification rows. The procedure that feeds this reader must return
    /// them in that order.
    /// </summary>
    protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
    {
		reader.NextResult();
		mRiskAssessments = StandardEventTemplateRiskAssessmentsCollection.GetStandardEventTemplateRiskAssessmentsCollection(reader);
		reader.NextResult();
		mClassifications = StandardEventTemplateClassificationsCollection.GetStandardEventTemplateClassificationsCollection(reader);
    }

    /// <summary>
    /// After this runs, both lists are null. `DoUpdateChildCollections` then skips them, and a
    /// later fetch through `FetchChildCollectionsFromReader` fills them again.
    /// </summary>
    protected override void ResetChildCollections()
    {
		mRiskAssessments = null;
		mClassifications = null;
    }

    /// <summary>
    /// Reloads by the current ID through the base class's `Fetch(int)`.
    /// </summary>
    protected override void ReFetch()
    {
      Fetch(this.ID);
    }

    #region DoUpdate

    /// <summary>
    /// Each list is saved with this object as its parent. The null checks cover the state left by
    /// `ResetChildCollections`.
    /// </summary>
    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
		if (mRiskAssessments != null)
		{
			mRiskAssessments.Update(this, args);
		}
		if (mClassifications != null)
		{
			mClassifications.Update(this, args);
		}
    }

    /// <summary>
    /// Edit sends the ID first, and any other update type, Add included, sends only the field
    /// values without an ID.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      Collection<IDataParameter> paramCollection = new Collection<IDataParameter>();

      if (updateType == BusinessBaseUpdateType.Modify)
        paramCollection.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));

      paramCollection.Add(ConnectionFactory.GetParameter("Title", mTitle, String.Empty));
      paramCollection.Add(ConnectionFactory.GetParameter("Description", mDescription, String.Empty));
      paramCollection.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1));
      // Unlike its neighbours, this parameter passes null as its third argument together with the
      // "Sql" name.
      paramCollection.Add(ConnectionFactory.GetParameter("CreatorIsOwner", mCreatorIsOwner, null, "Sql"));
      paramCollection.Add(ConnectionFactory.GetParameter("PriorityID", mPriorityID, -1));
      paramCollection.Add(ConnectionFactory.GetParameter("DepartmentID", mDepartmentID, -1));
      return paramCollection;
    }

    /// <summary>
    /// Copies only the scalar fields and display names. The ID, the version bytes and both child
    /// lists are left as they are. A null `refreshed` changes nothing.
    /// </summary>
    protected override void CopyValuesFrom(T refreshed)
    {
      if (refreshed != null)
      {
        mTitle = refreshed.Title;
        mDescription = refreshed.Description;
        mOwnerPersonID = refreshed.OwnerPersonID;
        mCreatorIsOwner = refreshed.CreatorIsOwner;
        mOwnerPersonName = refreshed.OwnerPersonName;
        mPriorityID = refreshed.PriorityID;
        mPriorityName = refreshed.PriorityName;
        mDepartmentID = refreshed.DepartmentID;
        mDepartmentDescription = refreshed.DepartmentDescription;
      }
    }

    #endregion DoUpdate

    #endregion DataAccess

    #region Validation

    protected override void AddClientSideRules()
    {
      // Rules are registered per property name, so the CSLA rule engine rechecks them when
      // `PropertyHasChanged` fires for "Description" or "Title". `Description` allows up to 2000
      // characters, and `Title` must not be empty.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", "", 2000));
      ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("Title", ""));
    }

    #endregion // Validation

    /// <summary>
    /// These are the defaults for a new object: empty strings and -1 IDs, which
    /// `GetParametersCollection` passes alongside -1 or `String.Empty` to `GetParameter`.
    /// </summary>
    protected string mTitle = String.Empty;
    protected string mDescription = String.Empty;
    protected int mOwnerPersonID = -1;
    protected string mOwnerPersonName = String.Empty;
    protected int mPriorityID = -1;
    protected string mPriorityName = String.Empty;
    protected int mDepartmentID = -1;
    protected string mDepartmentDescription = String.Empty;

  }
}
