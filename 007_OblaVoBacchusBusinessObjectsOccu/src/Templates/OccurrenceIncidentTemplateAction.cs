/*
 * Holds one action of an incident template stage: a description, an owner person ID and an
 * optional day offset. It is created new, copied from another action, filled from a data reader,
 * or rebuilt from named serialization values. The serialization constructor reads back the values
 * that GetObjectData writes, along with the ID and the state flags. mFetchedFromDB and mTempID
 * decide which ID GetServerObject uses to find the matching item in the parent stage's Actions.
 * ApplyValuesTo copies the values into a real incident action and turns the day offset into a date
 * counted from today.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlTypes;
using System.Runtime.Serialization;

using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{

  [Serializable]
  public class OccurrenceIncidentTemplateAction : OccurrenceIncidentTemplateActionBase<OccurrenceIncidentTemplateAction>, ISerializable
  {
    #region Constructor

    /// <summary>
    /// Every other constructor chains here through this(), so each instance starts with a fresh ID
    /// from NewID and is marked as a child.
    /// </summary>
    public OccurrenceIncidentTemplateAction ()
    {
      SetID (BacchusBusinessBase<OccurrenceIncidentTemplateAction>.NewID);
      MarkAsChild ();
    }


    /// <summary>
    /// Only the three value fields are copied; the copy keeps the fresh ID from this(), and the
    /// collection later gives it a temp ID.
    /// </summary>
    public OccurrenceIncidentTemplateAction (OccurrenceIncidentTemplateAction existing) : this()
    {
      mOwnerPersonID = existing.OwnerPersonID;
      mTargetDateDuration = existing.TargetDateDuration;
      mDescription = existing.Description;
    }


    /// <summary>
    /// MarkOld runs before SafeDeserialize so that the object stays old unless a stored IsNew flag
    /// of true marks it new again.
    /// </summary>
    public OccurrenceIncidentTemplateAction (SerializationInfo info, StreamingContext context) : this()
    {
      MarkOld ();
      SafeDeserialize (info);
    }


    private void SafeDeserialize (SerializationInfo info)
    {
      foreach (SerializationEntry field in info)
      {
        switch (field.Name)
        {
          case "OwnerPersonID":
            mOwnerPersonID = info.GetInt32 ("OwnerPersonID");
            break;

          case "TargetDuration":
            // The key is "TargetDuration", the same key GetObjectData writes, not the property
            // name.
            mTargetDateDuration = (int?)info.GetValue ("TargetDuration", typeof (int?));
            break;

          case "Description":
            mDescription = info.GetString ("Description");
            break;

          case "mFetchedFromDB":
            mFetchedFromDB = info.GetBoolean ("mFetchedFromDB");
            break;

          case "ID":
            SetID (info.GetInt32 ("ID"));
            break;

          case "mTempID":
            mTempID = info.GetInt32 ("mTempID");
            break;

          case "IsDirty":
            // A false flag skips MarkDirty and leaves the state set by MarkOld in the constructor.
            if (!info.GetBoolean ("IsDirty")) continue;
            MarkDirty ();
            break;

          case "IsNew":
            if (!info.GetBoolean ("IsNew")) continue;
            MarkNew ();
            break;

          case "IsDeleted":
            if (info.GetBoolean ("IsDeleted"))
              MarkDeleted();
            break;
        }
      }
    }
    #endregion

    #region Private Members

    /// <summary>
    /// True only for actions built from a reader; it is serialized and makes GetServerObject match
    /// by database ID rather than by mTempID.
    /// </summary>
    private bool mFetchedFromDB;
    private int mTempID;

    #endregion

    #region Factory Methods

    /// <summary>
    /// ID and temp ID are set together, so SetTempID(2) gives ID 2 and mTempID 2.
    /// </summary>
    internal void SetTempID(int value)
    {
      mTempID = value;
      SetID(value);
    }

    internal static OccurrenceIncidentTemplateAction NewOccurrenceIncidentTemplateAction ()
    {
      return new OccurrenceIncidentTemplateAction();
    }

    internal static OccurrenceIncidentTemplateAction NewOccurrenceIncidentTemplateAction (OccurrenceIncidentTemplateAction existing)
    {
      return new OccurrenceIncidentTemplateAction (existing);
    }



    internal static OccurrenceIncidentTemplateAction GetOccurrenceIncidentTemplateAction (SafeDataReader reader)
    {
      OccurrenceIncidentTemplateAction action = NewOccurrenceIncidentTemplateAction();

      // Set before Fetch so that the flag travels with the object through serialization.
      action.mFetchedFromDB = true;
      action.Fetch (reader, true);
      return action;
    }

    #endregion

    #region Serialization

    #region GetObjectData

    public void GetObjectData (SerializationInfo info, StreamingContext context)
    {
      info.AddValue ("mFetchedFromDB", mFetchedFromDB);
      info.AddValue ("Version", 1);
      info.AddValue ("TargetDuration", mTargetDateDuration);
      info.AddValue ("OwnerPersonID", mOwnerPersonID);
      info.AddValue ("Description", mDescription);
      info.AddValue ("ID", ID);
      info.AddValue ("IsNew", IsNew);
      info.AddValue ("IsDirty", IsDirty);
      info.AddValue ("IsDeleted", IsDeleted);
      info.AddValue ("mTempID", mTempID);
    }


    /// <summary>
    /// A TargetDateDuration of 5 gives a TargetDate five days after today, as a short date string
    /// in the current culture; null leaves TargetDate untouched.
    /// </summary>
    internal void ApplyValuesTo(OccurrenceIncidentAction newAction)
    {
      newAction.Description = mDescription;
      newAction.OwnerPersonID = mOwnerPersonID;
      if (mTargetDateDuration != null)
      {
        DateTime targetDate = DateTime.Today;
        newAction.TargetDate = targetDate.AddDays(mTargetDateDuration.Value).ToShortDateString();
      }
    }

    #endregion

    #endregion

    #region DataPortal

    /// <summary>
    /// The ID column is read here, then the base reads the three value columns.
    /// </summary>
    protected override void FetchViaColumnNames (SafeDataReader reader)
    {
      SetID (reader.GetInt32 ("ID"));
      base.FetchViaColumnNames (reader);
    }

    /// <summary>
    /// Looks up the counterpart of this action in the parent stage's Actions. A null parent returns
    /// null, and a parent that is not a stage throws on the cast.
    /// </summary>
    protected override OccurrenceIncidentTemplateAction GetServerObject (IBacchusGenericBusinessBase parentServerObject)
    {
      if (parentServerObject == null) return null;

      OccurrenceIncidentTemplateStage os = ((OccurrenceIncidentTemplateStage)parentServerObject);
      if (mFetchedFromDB)
      {
        return os.Actions.ItemByID (this.ID);
      }
      return os.Actions.ItemByID (this.mTempID);
    }

    #endregion

    #region Input/Output Collections
    
    /// <summary>
    /// Delete uses the base parameters unchanged. For Insert, TemplateStageID (the parent ID) is
    /// put ahead of Description, TargetDateDuration and OwnerPersonID; for Update, ID is put first.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection (BusinessBaseUpdateType updateType)
    {
      if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection (updateType);

      Collection<IDataParameter> parameters = base.GetParametersCollection (updateType);

      if (updateType == BusinessBaseUpdateType.Insert)
      {
        parameters.Insert (0, ConnectionFactory.GetParameter ("TemplateStageID", base.ParentID, -1));
      }
      else
      {
        parameters.Insert (0, ConnectionFactory.GetParameter ("ID", ID, -1));
      }
      return parameters;
    }

    #endregion

    #region Validation Rules

    /// <summary>
    /// Adds a required-Description rule on top of the base class's 2000-character limit.
    /// </summary>
    protected override void AddClientSideRules ()
    {
      //-- Invoke base class version
      base.AddClientSideRules ();

      
      //-- Add rules
      ValidationRules.AddRule (CommonRules.StringRequired, "Description");
    }

    #endregion
  }

}
