/*
 * Holds a template stage's actions and serializes each live and deleted item under an indexed key.
 * Items not fetched from a reader are numbered by position: when added, the temp ID comes from
 * Counter, and when deserialized, it comes from the index. These numbers let an action's
 * GetServerObject match it by mTempID. mFetchedFromReader decides whether deserialized items are
 * renumbered and whether deleted items are restored. ApplyValuesTo turns the template into real
 * actions on an incident stage, and removing an item posts an "ActionRemoved" notification.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

using Csla;
using Csla.Data;

using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
  [Serializable]
  [RegisterNotify("___ALL_EVENTS___")]
  public class OccurrenceIncidentTemplateActionsCollection : BacchusBusinessListBase<OccurrenceIncidentTemplateActionsCollection, OccurrenceIncidentTemplateAction>, ISerializable
  {
    #region Constructor

    private OccurrenceIncidentTemplateActionsCollection ()
    {
      // Runs for deserialized instances too, because the serialization constructor chains through
      // this().
      RegisterAndSubscribe();
    }

    private OccurrenceIncidentTemplateActionsCollection (SerializationInfo info, StreamingContext context) : this()
    {
      SafeDeserialize (info);
    }

    private void SafeDeserialize (SerializationInfo info)
    {
      foreach (SerializationEntry field in info)
      {
        switch (field.Name)
        {
          // For an unfetched list of three, Action0 to Action2 get temp IDs 0, 1 and 2, and
          // mCounter becomes 2. For a fetched list, an item whose ID is already present is
          // skipped. The branch depends on mFetchedFromReader, which GetObjectData writes first.
          case "ActionsCount":
            Int32 actionsCount = info.GetInt32 ("ActionsCount");
            for (Int32 actionIndex = 0; actionIndex < actionsCount; actionIndex++)
            {
              OccurrenceIncidentTemplateAction templateAction =
                (OccurrenceIncidentTemplateAction)info.GetValue (String.Format ("Action{0}", actionIndex),
                                                                               typeof(OccurrenceIncidentTemplateAction));
              if (!mFetchedFromReader)
              {
                templateAction.SetTempID(actionIndex);
                Add(templateAction);
              }
              else if (ItemByID(templateAction.ID) == null)
              {
                Add(templateAction);
              }
            }
            // An empty list leaves mCounter at -1.
            mCounter = Count - 1;
            // Turns on RunDeserialization for this instance.
            mRunDeserializationHelper = true;
            break;

          case "DeletedActionsCount":
            // Deleted items are restored only for fetched lists; an unfetched list drops them.
            if (!mFetchedFromReader) continue;

            Int32 deletedActionsCount = info.GetInt32("DeletedActionsCount");
            for (Int32 deletedIndex = 0; deletedIndex < deletedActionsCount; deletedIndex++)
            {
              OccurrenceIncidentTemplateAction templateAction =
                (OccurrenceIncidentTemplateAction)info.GetValue(String.Format("DeletedAction{0}", deletedIndex),
                                                                       typeof(OccurrenceIncidentTemplateAction));
              DeletedList.Add(templateAction);
            }
            break;

          case "mFetchedFromReader":
            mFetchedFromReader = info.GetBoolean("mFetchedFromReader");
            break;
        }
      }
    }

    protected override bool RunDeserialization
    {
      get { return mRunDeserializationHelper; }
    }


    /// <summary>
    /// The new item gets its temp ID from Counter before it is added.
    /// </summary>
    public OccurrenceIncidentTemplateAction AddNewOccurrenceIncidentTemplateAction ()
    {
      OccurrenceIncidentTemplateAction item = OccurrenceIncidentTemplateAction.NewOccurrenceIncidentTemplateAction ();
      item.SetTempID(Counter);
      Add (item);
      return item;
    }


    /// <summary>
    /// Each source item is copied into a new action with its own temp ID; the source collection is
    /// not modified.
    /// </summary>
    internal void Add(OccurrenceIncidentTemplateActionsCollection existing)
    {
      foreach (OccurrenceIncidentTemplateAction item in existing)
      {
        OccurrenceIncidentTemplateAction copy = OccurrenceIncidentTemplateAction.NewOccurrenceIncidentTemplateAction(item);
        copy.SetTempID(Counter);
        Add(copy);
      }
    }

    #endregion


    #region Factory Methods

    internal static OccurrenceIncidentTemplateActionsCollection NewOccurrenceIncidentTemplateActionsCollection ()
    {
      return new OccurrenceIncidentTemplateActionsCollection ();
    }


    internal void MarkFetchedFromReader()
    {
      mFetchedFromReader = true;
    }

    internal static OccurrenceIncidentTemplateActionsCollection GetOccurrenceIncidentTemplateActionsCollection (SafeDataReader reader)
    {
      OccurrenceIncidentTemplateActionsCollection c = NewOccurrenceIncidentTemplateActionsCollection ();
      c.Fetch (reader);
      // Set after Fetch, so the flag is still false while the rows are being read.
      c.mFetchedFromReader = true;
      return c;
    }

    #endregion

    #region Data Access

    private Boolean mRunDeserializationHelper;
    private Boolean mFetchedFromReader;

    #endregion

    #region Serialization
    /// <summary>
    /// Writes mFetchedFromReader, then ActionsCount with Action0 to ActionN-1, then
    /// DeletedActionsCount with DeletedAction0 onward; these are the keys SafeDeserialize reads.
    /// </summary>
    public void GetObjectData (SerializationInfo info, StreamingContext context)
    {
      info.AddValue ("mFetchedFromReader", mFetchedFromReader);
      info.AddValue ("ActionsCount", Count);
      for (int i = 0; i < Count; i++)
      {
        info.AddValue(String.Format("Action{0}", i), this[i]);
      }

      info.AddValue("DeletedActionsCount", DeletedList.Count);
      for (int i = 0; i < DeletedList.Count; i++)
      {
        info.AddValue(String.Format("DeletedAction{0}", i), DeletedList[i]);
      }
    }



    /// <summary>
    /// For each template item a new stage action is added and filled, then BeginEdit and ApplyEdit
    /// run on it in that order.
    /// </summary>
    internal void ApplyValuesTo(OccurrenceIncidentStage stage)
    {
      foreach (OccurrenceIncidentTemplateAction item in this)
      {
        OccurrenceIncidentAction newAction = stage.Actions.AddNewOccurrenceIncidentAction();
        item.ApplyValuesTo(newAction);
        newAction.BeginEdit();
        newAction.ApplyEdit();
      }
    }


    /// <summary>
    /// Only live items are set new; items in DeletedList are untouched.
    /// </summary>
    public void MarkForUpgrade()
    {
      foreach (OccurrenceIncidentTemplateAction myItem in this)
      {
        myItem.SetNew();
      }
    }

    #endregion

    #region DataPortal


    #region Related Factory Methods

    /// <summary>
    /// Each reader row becomes an action whose mFetchedFromDB is true.
    /// </summary>
    protected override OccurrenceIncidentTemplateAction PopulateChildObject (SafeDataReader reader)
    {
      return OccurrenceIncidentTemplateAction.GetOccurrenceIncidentTemplateAction (reader);
    }

    #endregion

    #endregion

    #region Notifications

    protected override void RemoveItem (Int32 index)
    {
      // The item is read before base.RemoveItem so its ID is still available for the notification.
      OccurrenceIncidentTemplateAction item = this[index];
      this.Notify ("ActionRemoved", item.ID);
      base.RemoveItem (index);
    }

    /// <summary>
    /// True while removed items are pending in DeletedList.
    /// </summary>
    public bool HasAnyDeleted ()
    {
      return DeletedList.Count > 0;
    }
    #endregion
  }

}
