/*
 * A generic base class holds the stage's four persisted columns: stage type, description, owner
 * and the nullable target-day duration. Each property setter calls PropertyHasChanged only when
 * the new value differs from the old one. Fetch reads the columns through an overridable
 * FetchViaColumnNames, then runs the base fetch, resets the child collections and calls
 * AfterFetch. Insert and update parameters, the copy of refreshed values and two validation rules
 * are defined here: Description may hold at most 2000 characters, and StageTypeID is a required
 * foreign key.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using OblaVo.Observer;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
	/// <summary>
	/// OccurrenceIncidentTemplateStage (editable child object).<br/>
	/// This is a generated base class of <see cref="OccurrenceIncidentTemplateStage"/> business object.
	/// </summary>
  [Serializable]
  public abstract class OccurrenceIncidentTemplateStageBase<T> : BacchusBusinessBase<T>
    where T : OccurrenceIncidentTemplateStageBase<T>
	{
    #region Static Fields

    #endregion

    #region Business Properties

    /// <summary>
    /// Number of days from today to the target date. Null means no target date is set.
    /// </summary>
    protected Nullable<int> mTargetDateDuration;

    [ReferenceTypeName("OccurrenceIncidentStageType")]
    public virtual int StageTypeID
    {
      get { return mStageTypeID; }
      set 
			{
        if (value != mStageTypeID)
			  {
			    mStageTypeID = value;
			    PropertyHasChanged("StageTypeID");
			  }
      }
    }

    [Visibility(VisibilityTargets.Screen)]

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

    public virtual Nullable<int> TargetDateDuration// CSLA nullable int
    {
      get { return mTargetDateDuration; }
      set 
			{
        if (value != mTargetDateDuration)
			  {
			    mTargetDateDuration = value;
			    PropertyHasChanged("TargetDateDuration");
			  }
      }
    }

    #endregion

  
    #region Data Access - Fetch

    /// <summary>
		/// Loads an Occurrence Incident Template Stage object from the database, based on given criteria.
    /// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
      // The derived override runs first, so ID and StageTypeName are already set when the base
      // fetch and AfterFetch run.
      FetchViaColumnNames(reader);
      base.Fetch(reader, true);

        // reset our never-fetched flags for any/all of our children
      ResetChildCollections();

      AfterFetch();
		}

    protected virtual void FetchViaColumnNames(SafeDataReader reader)
    {
      mStageTypeID = reader.GetInt32("StageTypeID");
      mDescription = reader.GetString("Description");
      mOwnerPersonID = reader.GetInt32("OwnerPersonID");
      mTargetDateDuration = (int?)reader.GetValue("TargetDateDuration");
    }

    protected override void ReFetch()
    {
    }
    #endregion


    #region Data Access - Update

    /// <summary>
    /// Get the parameter collection to perform the required action.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
			
      // A delete returns the parameters from BacchusBusinessBase unchanged. The stage subclass
      // never reaches this branch, because it calls this method only for non-delete updates.
      if (updateType == BusinessBaseUpdateType.Delete)
      {
        return base.GetParametersCollection(updateType);
      }
			
      var coll = new Collection<IDataParameter>();
            
      // The third arguments, -1 and string.Empty, match the values these fields start with.
      coll.Add(ConnectionFactory.GetParameter("StageTypeID", mStageTypeID, -1));
      coll.Add(ConnectionFactory.GetParameter("Description", mDescription, string.Empty));
      coll.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1));
      coll.Add(ConnectionFactory.GetParameter("TargetDateDuration", mTargetDateDuration, null));

      return coll;
    }

    protected override void CopyValuesFrom(T refreshed)
    {
			
      // A null refreshed object leaves every value as it is.
      if (refreshed != null)
      {
        mStageTypeID = refreshed.StageTypeID;
        mDescription = refreshed.Description;
        mOwnerPersonID = refreshed.OwnerPersonID;
        mTargetDateDuration = refreshed.TargetDateDuration;
      }
    }
    #endregion

    #region Client-side Business Rules

    /// <summary>
    /// The stage type and owner start at -1 and the description starts empty until they are set or
    /// fetched.
    /// </summary>
    protected int mStageTypeID = -1;
    protected string mDescription = string.Empty;
    protected int mOwnerPersonID = -1;
    /// <summary>
    /// Called by CSLA when newing this object so that one-time rules for this class can be applied
    /// </summary>
    protected override void AddClientSideRules()
    {
			// Description is limited to 2000 characters, and StageTypeID must satisfy the
			// foreign-key-required rule.
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", "", 2000));
			ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("StageTypeID", ""));
    }
    #endregion

    #region Locking/Unlocking

    #endregion
  }
}
