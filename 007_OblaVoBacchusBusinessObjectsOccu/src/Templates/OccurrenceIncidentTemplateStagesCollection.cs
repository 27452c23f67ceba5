/*
 * An ordered list of template stages belongs to one template. Adding, inserting, removing a stage
 * or changing its stage type raises a named Notify event that carries stage IDs, so observers can
 * follow the changes. Custom serialization writes a count followed by indexed entries, for both
 * live and deleted stages. On reading, a list not fetched from the database renumbers its temp IDs
 * by position, while a fetched list skips IDs it already holds and restores its deleted stages.
 * The list can also stamp its stages onto a new incident, apply owner assignments, and mark all
 * stages and their children as new.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using Csla;
using Csla.Data;
using OblaVo.Observer;

using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
	/// <summary>
	/// OccurrenceIncidentTemplateStagesCollection (editable child list).
	/// </summary>
	/// <remarks>
  /// This is a collection of <see cref="OccurrenceIncidentTemplateStage"/> objects.
	/// </remarks>
  [Serializable]
  [RegisterNotify("___ALL_EVENTS___")]
  public class OccurrenceIncidentTemplateStagesCollection : BacchusBusinessListBase<OccurrenceIncidentTemplateStagesCollection, OccurrenceIncidentTemplateStage>, ISerializable
	{
    #region Properties
    /// <summary>
    /// Becomes true only after a StagesCount entry has been deserialized.
    /// </summary>
    protected override bool RunDeserialization
    {
      get { return mRunDeserializationHelper; }
    }

    #endregion

    #region Attributes
    #endregion
    #region Static Methods

    #endregion

    #region Business Methods

    #endregion

    #region Factory Methods

    private OccurrenceIncidentTemplateStagesCollection()
    { 
        RegisterAndSubscribe();
    }

    /// <summary>
    /// TemplateStageAdded is raised before the item is added, so observers are notified while the
    /// item is not yet in the list.
    /// </summary>
    public OccurrenceIncidentTemplateStage AddNewOccurrenceIncidentTemplateStage()
    {
      var item = OccurrenceIncidentTemplateStage.NewOccurrenceIncidentTemplateStage();
      Notify("TemplateStageAdded", item);
      Add(item);
      return item;
    }

    /// <summary>
    /// Appends a copy of each stage through the copy constructor. No add notifications are raised
    /// for these copies.
    /// </summary>
    internal void Add(OccurrenceIncidentTemplateStagesCollection existing)
    {
      foreach (OccurrenceIncidentTemplateStage stage in existing)
      {
        var newItem = OccurrenceIncidentTemplateStage.NewOccurrenceIncidentTemplateStage(stage);
        Add(newItem);
      }
    }

    public OccurrenceIncidentTemplateStage InsertOccurrenceIncidentTemplateStage(OccurrenceIncidentTemplateStage stage, int insertStageID)
    {
      // A positive insertStageID raises TemplateStageInserted with the stage, its type and the
      // insert point. A value of zero or less is treated like a plain add.
      if (insertStageID > 0)
      {
        Notify(new ObserverEventArgs("TemplateStageInserted", 
          new StageChangeInfo
          {
            StageID = stage.ID,
            StageTypeID = stage.StageTypeID,
            InsertStageID = insertStageID
          }));
      }
      else
      {
        Notify("TemplateStageAdded", stage);
      }
      
      Add(stage);
      return stage;
    }

    public OccurrenceIncidentTemplateStage InsertOccurrenceIncidentTemplateStage(int insertStageID)
    {
      var stage = OccurrenceIncidentTemplateStage.NewOccurrenceIncidentTemplateStage();
      return InsertOccurrenceIncidentTemplateStage(stage, insertStageID);
    }

    protected override void RemoveItem(int index)
    {
      // The ID is captured before removal because the item can no longer be read by index
      // afterwards.
      int stageID = this[index].ID;
      base.RemoveItem(index);
      Notify("TemplateStageRemoved", stageID);
    }

    /// <summary>
    /// Performs a linear scan for any stage, other than the one with stageID, that uses the given
    /// stage type.
    /// </summary>
    internal bool IsDuplicateStageType(int stageType, int stageID)
    {
      foreach (OccurrenceIncidentTemplateStage aStage in this)
      {
        if (aStage.StageTypeID == stageType && aStage.ID != stageID)
        {
          return true;
        }
      }
      return false;
    }

    internal static OccurrenceIncidentTemplateStagesCollection NewOccurrenceIncidentTemplateStagesCollection()
    {
      return new OccurrenceIncidentTemplateStagesCollection();
    }

    /// <summary>
    /// The list is fetched first, and only then marked as coming from a reader.
    /// </summary>
    internal static OccurrenceIncidentTemplateStagesCollection GetOccurrenceIncidentTemplateStagesCollection(SafeDataReader reader)
    {
      var value = NewOccurrenceIncidentTemplateStagesCollection();
      value.Fetch(reader);
      value.mFetchedFromReader = true;
      return value;
    }
    #endregion

    #region Data Access - Fetch

    /// <summary>
    /// Called by CSLA as one step when Fetching an BusinessListBase-derived child collection.
    /// </summary>
    protected override OccurrenceIncidentTemplateStage PopulateChildObject(SafeDataReader reader)
    {
      return OccurrenceIncidentTemplateStage.NewOccurrenceIncidentTemplateStage(reader);
    }
    
    #endregion

    #region Data Access - Update

    /// <summary>
    /// Calls SetNew on every stage and on every action and team member within each stage.
    /// </summary>
    public void MarkForUpgrade()
    {
      foreach (OccurrenceIncidentTemplateStage stage in this)
      {
        stage.SetNew();

        foreach (OccurrenceIncidentTemplateAction action in stage.Actions)
        {
          action.SetNew();
        }

        foreach (OccurrenceIncidentTemplateTeamMember teamMeber in stage.TeamMembers)
        {
          teamMeber.SetNew();
        }

      }
    }

    /// <summary>
    /// Gives every stage an empty, reader-marked team member list, ready to be filled row by row.
    /// </summary>
    internal void InitialiseTeamMembers()
    {
      foreach (OccurrenceIncidentTemplateStage stage in this)
      {
        stage.InitialiseTeamMembers();
      }
    }

    internal void InitialiseActions()
    {
      foreach (OccurrenceIncidentTemplateStage stage in this)
      {
        stage.InitialiseActions();
      }
    }
    #endregion
    #region Locking/Unlocking

    #endregion

  #region Events Handling

  #region Event Raisers

  #endregion
  #region Event Handlers

  #endregion

  #endregion
    #region Serialization

    /// <summary>
    /// Reported through RunDeserialization. It is set only after deserialization has processed
    /// StagesCount.
    /// </summary>
    bool mRunDeserializationHelper = false;
    /// <summary>
    /// Restored from the mFetchedFromDB entry, which GetObjectData writes first so it is read
    /// before the stage entries that depend on it.
    /// </summary>
    bool mFetchedFromReader  = false; // True if collection fetched from the Database

    // Constructor

    OccurrenceIncidentTemplateStagesCollection(SerializationInfo info, StreamingContext context): this()
    {
      SafeDeserialize(info);
    }

    void SafeDeserialize(SerializationInfo info)
    {
      SerializationInfoEnumerator enumerator = info.GetEnumerator();
      enumerator.Reset();
      int count = 0;
      while (enumerator.MoveNext())
      {
        SerializationEntry entry = enumerator.Current;
        switch (entry.Name)
        {
          case "StagesCount":
            count = info.GetInt32("StagesCount");
            // Reads the entries Stage0 to Stage(count-1) written by GetObjectData.
            for (int i = 0; i < count; i++)
            {
              var oo = (OccurrenceIncidentTemplateStage)info.GetValue(string.Format("Stage{0}", i), typeof(OccurrenceIncidentTemplateStage));
              // In a list not fetched from the database, each stage's temp ID and ID are reset to
              // its index, giving 0, 1, 2 and so on. In a fetched list, a stage is added only if
              // no item with its ID is already present.
              if (!mFetchedFromReader)
              {
                oo.SetTempID(i);
                Add(oo);
              }
              else if (ItemByID(oo.ID) == null)
              {
                Add(oo);
              }
            }

            // With three stages, mCounter becomes 2.
            mCounter = Count - 1; // remember where the counter currently is
            mRunDeserializationHelper = true;

            break;

          // deserialise the deleted items
          case "DeletedStagesCount":
            // Deleted stages are restored only for lists fetched from the database. The count is
            // read again on every loop pass.
            if(!mFetchedFromReader) continue;
            for (int j = 0; j < info.GetInt32("DeletedStagesCount"); j++)
            {
              var oo = (OccurrenceIncidentTemplateStage)info.GetValue(string.Format("DeletedStage{0}", j), typeof(OccurrenceIncidentTemplateStage));
              DeletedList.Add(oo);
            }
            break;
          case "mFetchedFromDB":
            mFetchedFromReader = info.GetBoolean("mFetchedFromDB");
            break;
        }
      }
    }

    // Save Method

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
			info.AddValue("mFetchedFromDB", mFetchedFromReader);
      info.AddValue("StagesCount", Count);
      for (int i = 0; i < Count; i++)
      {
        info.AddValue(string.Format("Stage{0}", i), this[i]);

      }
      info.AddValue("DeletedStagesCount", DeletedList.Count);
      for (int i = 0; i < DeletedList.Count; i++)
      {
        info.AddValue(string.Format("DeletedStage{0}", i), DeletedList[i]);

      }
    }
    #endregion Serialization
    #region Notification

    /// <summary>
    /// A StageTypeID change on any stage is forwarded as TemplateStageTypeChanged, with the stage's
    /// ID and new type, before the base handling runs.
    /// </summary>
    protected override void OnNotification(IObservable sender, ObserverEventArgs e)
    {
      if (e.Name == "StageTypeID")
      {
        OccurrenceIncidentTemplateStage stage = (OccurrenceIncidentTemplateStage)sender;
        Notify("TemplateStageTypeChanged", new StageChangeInfo { StageID = stage.ID, StageTypeID = stage.StageTypeID });
      }
      base.OnNotification(sender, e);
    }
    #endregion
    /// <summary>
    /// For each template stage, a new incident stage is added and filled. BeginEdit and ApplyEdit
    /// are then called on it in that order.
    /// </summary>
    internal void ApplyValuesTo(OccurrenceIncident incident)
    {
      foreach (var stage in this)
      {
        OccurrenceIncidentStage newStage = incident.Stages.AddNewOccurrenceIncidentStage();
        stage.ApplyValuesTo(newStage);
        newStage.BeginEdit();
        newStage.ApplyEdit();
      }
    }

    /// <summary>
    /// A stage with no ownership entry keeps its owner. SingleOrDefault throws if more than one
    /// entry matches the same stage ID or action ID.
    /// </summary>
    public void ResolveOwnership(OccurrenceIncidentTemplateOwnership ownership)
    {
      foreach (var stage in this)
      {
        var o = ownership.Stages.SingleOrDefault(p => p.StageID == stage.ID);
        if (o != null)
        {
          stage.OwnerPersonID = o.OwnerPersonID;
          foreach (var action in stage.Actions)
          {
            var actionOwner = o.ActionOwners.SingleOrDefault(p => p.ActionID == action.ID);
            if (actionOwner != null)
            {
              action.OwnerPersonID = actionOwner.OwnerPersonID;
            }
          }
        }
      }
    }


  }
}
