/*
 * A template stage holds a stage type, description, owner, an optional target-day offset and two
 * child lists, actions and team members, and is later used to build a live incident stage. New
 * stages get a temporary ID from NewID that also becomes their ID. Stages built from a data reader
 * are flagged as fetched from the database, and that flag decides whether mTempID survives
 * deserialization and which ID finds the matching server object. Custom ISerializable support
 * writes each field under a fixed name and reads it back by name. A validation rule asks the
 * parent stages collection whether another stage already uses the same stage type.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Occurrences;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
	/// <summary>
	/// OccurrenceIncidentTemplateStage (editable child object).
	/// </summary>
	/// <remarks>
	/// This class contains one or more child collections.<br/>
	/// The items of the collection are <see cref="OccurrenceIncidentTemplateAction"/> objects.<br/>
	/// The items of the collection are <see cref="OccurrenceIncidentTemplateTeamMember"/> objects.
	/// </remarks>
  [Serializable]
  [RegisterNotify("___ALL_EVENTS___")]
	public class OccurrenceIncidentTemplateStage : OccurrenceIncidentTemplateStageBase<OccurrenceIncidentTemplateStage>, ISerializable
	{
    #region Private Members

    /// <summary>
    /// Client-side identifier for a stage that has no database ID yet; SetTempID copies it into ID
    /// as well.
    /// </summary>
    private int mTempID;
    /// <summary>
    /// Set by the reader factory or by deserialization. It chooses between ID and mTempID in
    /// GetServerObject and stops mTempID from being restored.
    /// </summary>
    private bool mFetchedFromDB = false;
    /// <summary>
    /// Display name of the stage type. When it is empty, ApplyValuesTo looks up the stage type's
    /// FullName instead.
    /// </summary>
    private string mStageTypeName = string.Empty;
    [RegisterNotify("___ALL_EVENTS___")]
    private OccurrenceIncidentTemplateActionsCollection mActions = OccurrenceIncidentTemplateActionsCollection.NewOccurrenceIncidentTemplateActionsCollection();
    [RegisterNotify("___ALL_EVENTS___")]
    private OccurrenceIncidentTemplateTeamMembersCollection mTeamMembers = OccurrenceIncidentTemplateTeamMembersCollection.NewOccurrenceIncidentTemplateTeamMembersCollection();

    #endregion

    #region Constructors

    /// <summary>
    /// Every other constructor chains here, so each instance is marked as a child and
    /// RegisterAndSubscribe runs before any field is set.
    /// </summary>
    public OccurrenceIncidentTemplateStage()
    {
      MarkAsChild();
      RegisterAndSubscribe();
    }

    /// <summary>
    /// Copies the business values and appends the existing child items through the collection Add
    /// overloads. ID, mTempID and mFetchedFromDB are not copied, so the copy keeps the defaults
    /// from the chained constructor.
    /// </summary>
    public OccurrenceIncidentTemplateStage(OccurrenceIncidentTemplateStage existing): this()
    {
      // immediate values
      mStageTypeID = existing.StageTypeID;
      mStageTypeName = existing.StageTypeName;
      mDescription = existing.Description;
      mOwnerPersonID = existing.OwnerPersonID;
      mTargetDateDuration = existing.TargetDateDuration;
      // child collections
      mActions.Add(existing.Actions);
      mTeamMembers.Add(existing.TeamMembers);
    }

    // Deserialization constructor
    public OccurrenceIncidentTemplateStage(SerializationInfo info, StreamingContext context): this()
    {
      // The object starts out old. The IsNew, IsDirty and IsDeleted entries below only ever switch
      // a flag on, so a stored false leaves the state set here.
      MarkOld();
      SafeDeserialize(info);
    }

    void SafeDeserialize(SerializationInfo info)
    {
      SerializationInfoEnumerator enumerator = info.GetEnumerator();
      enumerator.Reset();

      while (enumerator.MoveNext())
      {
        SerializationEntry entry = enumerator.Current;
        switch (entry.Name)
        {
          // TargetDateDuration may be null, so it is read with GetValue as int? rather than with
          // GetInt32.
          case "TargetDateDuration":
            mTargetDateDuration = (int?)info.GetValue("TargetDateDuration", typeof(int?));
            break;
          case "OwnerPersonID":
            mOwnerPersonID = info.GetInt32("OwnerPersonID");
            break;
          case "StageTypeID":
            mStageTypeID = info.GetInt32("StageTypeID");
            break;
          case "Description":
            mDescription = info.GetString("Description");
            break;
          case "Actions":
            mActions = (OccurrenceIncidentTemplateActionsCollection)info.GetValue("Actions", typeof(OccurrenceIncidentTemplateActionsCollection));
            break;
          case "TeamMembers":
            mTeamMembers = (OccurrenceIncidentTemplateTeamMembersCollection)info.GetValue("TeamMembers", typeof(OccurrenceIncidentTemplateTeamMembersCollection));
            break;
          case "mFetchedFromDB":
            mFetchedFromDB = info.GetBoolean("mFetchedFromDB");
            break;
          // GetObjectData adds mFetchedFromDB before mTempID. If this entry were enumerated first,
          // the check would still see false and the stored temp ID would be kept.
          case "mTempID":
            if(mFetchedFromDB) break;
            mTempID = info.GetInt32("mTempID");
            break;
          case "ID":
            SetID(info.GetInt32("ID"));
            break;
          case "IsDirty":
            if (info.GetBoolean("IsDirty")) MarkDirty();
            break;
          case "IsNew":
            if (info.GetBoolean("IsNew")) MarkNew();
            break;
          case "IsDeleted":
            if (info.GetBoolean("IsDeleted")) MarkDeleted();
            break;
          case "StageTypeName":
            mStageTypeName = info.GetString("StageTypeName");
            break;
        }
      }
    }
    #endregion

    #region Properties

    public OccurrenceIncidentTemplateActionsCollection Actions
    {
			get { return mActions; }
		}

    public string StageTypeName
    {
      get { return mStageTypeName; }
      set { mStageTypeName = value; }
    }

    public OccurrenceIncidentTemplateTeamMembersCollection TeamMembers
    {
			get { return mTeamMembers; }
		}

		#endregion

    #region Factory Methods

    /// <summary>
    /// A brand-new stage takes the next NewID value as both its temp ID and its ID. The parent
    /// collection uses that ID for notifications and duplicate checks.
    /// </summary>
    internal static OccurrenceIncidentTemplateStage NewOccurrenceIncidentTemplateStage()
    {
      OccurrenceIncidentTemplateStage occurrenceIncidentTemplateStage  = new OccurrenceIncidentTemplateStage();
      // SetTempID already sets ID to the same value, and the following SetID call keeps ID equal
      // to TempID.
      occurrenceIncidentTemplateStage.SetTempID(OccurrenceIncidentTemplateStage.NewID);
      occurrenceIncidentTemplateStage.SetID(occurrenceIncidentTemplateStage.TempID);
      return occurrenceIncidentTemplateStage;
    }

    internal static OccurrenceIncidentTemplateStage NewOccurrenceIncidentTemplateStage(OccurrenceIncidentTemplateStage existing)
    {
      return new OccurrenceIncidentTemplateStage(existing);
    }
    
    #endregion

    public int TempID
    {
      get { return mTempID; }
    }

    /// <summary>
    /// Keeps ID equal to the temp ID. Collection deserialization calls this to renumber unsaved
    /// stages by their position.
    /// </summary>
    internal void SetTempID(int value)
    {
      mTempID = value;
      SetID(value);
    }

    #region Serialization

    /// <summary>
    /// Every field is written under the same name SafeDeserialize switches on. The Version entry
    /// has no case there, so it is skipped when read back.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
			info.AddValue("mFetchedFromDB", mFetchedFromDB);
      info.AddValue("Version", 1);
      info.AddValue("TargetDateDuration", mTargetDateDuration);
      info.AddValue("OwnerPersonID", mOwnerPersonID);
      info.AddValue("StageTypeID", mStageTypeID);
      info.AddValue("StageTypeName", mStageTypeName);
      info.AddValue("Description", mDescription);
      info.AddValue("Actions", mActions);
      info.AddValue("TeamMembers", mTeamMembers);
      info.AddValue("mTempID", mTempID);
      info.AddValue("ID", ID);
      info.AddValue("IsDirty", IsDirty);
      info.AddValue("IsNew", IsNew);
      info.AddValue("IsDeleted", IsDeleted);
    }
    #endregion

    /// <summary>
    /// Links the new incident stage to this template stage through WorkflowStageId, which is set
    /// from this stage's ID.
    /// </summary>
    internal void ApplyValuesTo(OccurrenceIncidentStage newStage)
    {
      newStage.StageTypeID = mStageTypeID;
      newStage.WorkflowStageId = ID;
      if (string.IsNullOrEmpty(mStageTypeName))
      {
        OccurrenceIncidentStageType stageType = OccurrenceIncidentStageType.GetOccurrenceIncidentStageType(mStageTypeID);
        newStage.SetDisplayValue(stageType.FullName);
      }
      else
      {
        newStage.SetDisplayValue(mStageTypeName);
      }
      newStage.Description = mDescription;
      newStage.OwnerPersonID = mOwnerPersonID;
      // A null duration leaves TargetDate untouched. With a duration of 5, TargetDate becomes
      // today plus five days, formatted as a short date string in the current culture.
      if (mTargetDateDuration != null)
      {
        var addDays = DateTime.Today;
        newStage.TargetDate = addDays.AddDays(mTargetDateDuration.Value).ToShortDateString();
      }
      // The child lists then apply their own values to the same new stage, after its scalar values
      // are set.
      Actions.ApplyValuesTo(newStage);
      TeamMembers.ApplyValuesTo(newStage);
    }

    #region Client-side Business Rules

    /// <summary>
    /// Called by CSLA when newing this object so that one-time rules for this class can be applied
    /// </summary>
    protected override void AddClientSideRules()
    {
      // add any rules for base class
      base.AddClientSideRules();
      ValidationRules.AddRule(DuplicateStageTypeRule, "StageTypeID");
    }

    /// <summary>
    /// Passes when the stage has no parent collection. Otherwise it fails if any other stage has
    /// the same StageTypeID, with the stage's own ID excluded. For example, if stages 3 and 4 both
    /// have type 7, each of them fails.
    /// </summary>
    public static bool DuplicateStageTypeRule(object target, RuleArgs e)
    {
      var stage = (OccurrenceIncidentTemplateStage) target;
      var collection = (OccurrenceIncidentTemplateStagesCollection)stage.Parent;
      if (collection != null && collection.IsDuplicateStageType(stage.StageTypeID, stage.ID))
      {
        e.Description = Strings.SDuplicateTemplateStageType;
        return false;
      }
      return true;
    }
    #endregion

    #region Saving

    #endregion

    #region Data Access - Fetch

    /// <summary>
    /// Creates a stage from the current row of the given reader.
    /// </summary>
    internal static OccurrenceIncidentTemplateStage NewOccurrenceIncidentTemplateStage(SafeDataReader reader)
    {
      // Fetch runs first, and the fetched flag is set only after it returns.
      var value = new OccurrenceIncidentTemplateStage();
      value.Fetch(reader, true);
      value.mFetchedFromDB = true;
      return value;
    }

    /// <summary>
    /// An insert is keyed by the parent template through ParentID, while updates and deletes are
    /// keyed by this stage's ID. A delete sends only that ID.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      var coll = new Collection<IDataParameter>();
      if (updateType == BusinessBaseUpdateType.Insert)
      {
        coll.Add(ConnectionFactory.GetParameter("TemplateID", ParentID, -1));
      }
      else
      {
        coll.Add(ConnectionFactory.GetParameter("ID", ID, -1));
      }
            
      if (updateType != BusinessBaseUpdateType.Delete)
      {
        // distinct and add them
        base.GetParametersCollection(updateType).ToList().ForEach(coll.Add);
      }
      return coll;
    }



    /// <summary>
    /// Reads the stage values from the current row of the reader.
    /// </summary>
    protected override void FetchViaColumnNames(SafeDataReader reader)
    {

      // ID is set before the base reads the shared columns. StageTypeName then comes from the
      // joined column, so the name is available without a lookup.
      SetID(reader.GetInt32("ID"));
      base.FetchViaColumnNames(reader);
      var sTypeName = reader.GetString("StageTypeName");
      mStageTypeName = sTypeName;

      reader.GetString("PersonName");
    }


    protected override void ApplySecurity()
    {
      base.ApplySecurity();
      // Viewing is always allowed, whatever the base security decided.
      mCanView = true;
    }

    /// <summary>
    /// Finds the matching stage in the parent's server-side Stages list, by database ID for fetched
    /// stages and by temp ID for unsaved ones.
    /// </summary>
    protected override OccurrenceIncidentTemplateStage GetServerObject(IBacchusGenericBusinessBase parentServerObject)
    {
      var p = (OccurrenceIncidentTemplate)parentServerObject;
      return mFetchedFromDB ? p.Stages.ItemByID(ID) : p.Stages.ItemByID(mTempID);

    }

    /// <summary>
    /// Swaps in an empty actions list marked as fetched from a reader, then runs
    /// RegisterAndSubscribe again because the field now points at a new instance. The rows are then
    /// added through FetchAction.
    /// </summary>
    internal void InitialiseActions()
    {
      mActions = OccurrenceIncidentTemplateActionsCollection.NewOccurrenceIncidentTemplateActionsCollection();
      mActions.MarkFetchedFromReader();
      RegisterAndSubscribe();
    }

    internal void InitialiseTeamMembers()
    {
      mTeamMembers = OccurrenceIncidentTemplateTeamMembersCollection.NewOccurrenceIncidentTemplateTeamMembersCollection();
      mTeamMembers.MarkFetchedFromReader();
      RegisterAndSubscribe();
    }

    /// <summary>
    /// Adds one team member built from the reader's current row. When the list is null, the row is
    /// skipped without any error.
    /// </summary>
    internal void FetchTeamMember(SafeDataReader reader)
    {
      // should not be null!
      // which implies a problem with the fetch or update...
      if (mTeamMembers != null)
      {
        mTeamMembers.Add(OccurrenceIncidentTemplateTeamMember.NewOccurrenceIncidentTemplateTeamMember(reader));
      }
    }

    /// <summary>
    /// Adds one action built from the reader's current row, skipping it when mActions is null.
    /// </summary>
    internal void FetchAction(SafeDataReader reader)
    {
      // should not be null!
      // which implies a problem with the fetch or update...
      if (mActions != null)
      {
        mActions.Add(OccurrenceIncidentTemplateAction.GetOccurrenceIncidentTemplateAction(reader));
      }
    }

    
    #endregion

    #region Data Access - Update

#pragma warning disable 169
    /// <summary>
    /// Updates the child collections of this stage.
    /// </summary>
    
    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Actions and team members are updated with this stage as their parent before the base
      // updates any other children.
      mActions.Update(this, args);
      mTeamMembers.Update(this, args);
      base.DoUpdateChildCollections(args);
    }
#pragma warning restore 169
    #endregion
    #region Locking/Unlocking

    #endregion
  }
}
