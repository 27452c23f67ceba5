/*
 * Shared state and persistence for incident risk assessments. Every field is held here behind
 * properties that raise PropertyHasChanged only when the value actually changes. Fetch fills the
 * fields from named reader columns. GetParametersCollection builds the insert or modify parameters
 * from the same fields, and CopyValuesFrom copies them from a freshly loaded object. The
 * perspectives child collection starts as a new empty collection, is set to null after each fetch,
 * and is loaded on demand by LoadAssessmentPerspectivesCollection. It is saved only while it is
 * loaded. Integer IDs use -1 and strings use the empty string to mean unset.
 */
using System;
using System.Collections.ObjectModel;
using System.Transactions;
using System.Data;
using System.Drawing;

using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.ActiveObjects;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.CommonInterfaces;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable]
  public abstract class OccurrenceIncidentRiskAssessmentBase<T> : BacchusBusinessBase<T> where T : OccurrenceIncidentRiskAssessmentBase<T>
  {
    #region Business Properties

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string Title
    {
      get
      {
        return mTitle;
      }
      set
      {
        // Assigning the same value returns without marking the object dirty; the other
        // change-tracked setters here follow the same pattern.
        if (value != mTitle)
        {
          mTitle = value;
          PropertyHasChanged("Title");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string MatrixUsed
    {
      get
      {
        return mMatrixUsed;
      }
      set
      {
        if (value != mMatrixUsed)
        {
          mMatrixUsed = value;
          PropertyHasChanged("MatrixUsed");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string MatrixXValue
    {
      get
      {
        return mMatrixXValue;
      }
      set
      {
        if (value != mMatrixXValue)
        {
          mMatrixXValue = value;
          PropertyHasChanged("MatrixXValue");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string MatrixYValue
    {
      get
      {
        return mMatrixYValue;
      }
      set
      {
        if (value != mMatrixYValue)
        {
          mMatrixYValue = value;
          PropertyHasChanged("MatrixYValue");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string RiskValue
    {
      get
      {
        return mRiskValue;
      }
      set
      {
        if (value != mRiskValue)
        {
          mRiskValue = value;
          PropertyHasChanged("RiskValue");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string Comment
    {
      get
      {
        return mComment;
      }
      set
      {
        if (value != mComment)
        {
          mComment = value;
          PropertyHasChanged("Comment");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string MatrixXAxisTitle
    {
      get
      {
        return mMatrixXAxisTitle;
      }
      set
      {
        if (value != mMatrixXAxisTitle)
        {
          mMatrixXAxisTitle = value;
          PropertyHasChanged("MatrixXAxisTitle");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual string MatrixYAxisTitle
    {
      get
      {
        return mMatrixYAxisTitle;
      }
      set
      {
        if (value != mMatrixYAxisTitle)
        {
          mMatrixYAxisTitle = value;
          PropertyHasChanged("MatrixYAxisTitle");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [ReferenceTypeName("Person")]
    public virtual int OwnerPersonID
    {
      get
      {
        return mOwnerPersonID;
      }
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
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    [SystemKeyField("OwnerPersonID")]
    public virtual string OwnerPersonName
    {
      get
      {
        // Read-only. It is filled only by a fetch or a refresh, so changing OwnerPersonID does not
        // update the name until the object is reloaded.
        return mOwnerPersonName;
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    public virtual string PerformedDate
    {
      get
      {
        // The format is applied to the stored field by reference before its text is returned. The
        // setter compares against that text, so assigning the displayed string back does not mark
        // the object changed.
        SmartDateFormat.ApplyFormat(ref mPerformedDate);
        return mPerformedDate.Text;
      }
      set
      {
        if (value != mPerformedDate.Text)
        {
          mPerformedDate.Text = value;
          PropertyHasChanged("PerformedDate");
        }
      }
    }

    /// <summary>
    /// So you can easily get the database date slammed in there.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual DateTime PerformedDateTime
    {
      get
      {
        return mPerformedDate.Date;
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [ReferenceTypeName("DefaultAction")]
    public virtual int DefaultActionID
    {
      get
      {
        return mDefaultActionID;
      }
      set
      {
        if (value != mDefaultActionID)
        {
          mDefaultActionID = value;
          PropertyHasChanged("DefaultActionID");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    [SystemKeyField("DefaultActionID")]
    public virtual string DefaultActionName
    {
      get
      {
        return mDefaultActionName;
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [ReferenceTypeName("OccurrenceIncidentFinding")]
    public virtual int FindingID
    {
      get
      {
        return mFindingID;
      }
      set
      {
        if (value != mFindingID)
        {
          mFindingID = value;
          PropertyHasChanged("FindingID");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [SystemKeyField("FindingStageID")]
    public virtual int FindingStageID
    {
      get
      {
        // Read-only and absent from the save parameters, so it only ever holds the value read from
        // the database.
        return mFindingStageID;
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [ReferenceTypeName("Incident")]
    public virtual int NCID
    {
      get
      {
        return mNCID;
      }
      set
      {
        if (value != mNCID)
        {
          mNCID = value;
          PropertyHasChanged("NCID");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [ReferenceTypeName("Person")]
    public virtual int CreatedByPersonID
    {
      get
      {
        return mCreatedByPersonID;
      }
      set
      {
        if (value != mCreatedByPersonID)
        {
          mCreatedByPersonID = value;
          PropertyHasChanged("CreatedByPersonID");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    public virtual string DateCreated
    {
      get
      {
        SmartDateFormat.ApplyFormat(ref mDateCreated);
        return mDateCreated.Text;
      }
      set
      {
        if (value != mDateCreated.Text)
        {
          mDateCreated.Text = value;
          PropertyHasChanged("DateCreated");
        }
      }
    }

    /// <summary>
    /// Common property found on the assessment.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual DateTime DateCreatedTime
    {
      get
      {
        return this.mDateCreated.Date;
      }
    }

    public virtual int RiskAssessmentMatrixID
    {
      get
      {
        return mRiskAssessmentMatrixID;
      }
      set
      {
        if (value == mRiskAssessmentMatrixID)
          return;

        mRiskAssessmentMatrixID = value;
        PropertyHasChanged("RiskAssessmentMatrixID");
      }
    }

    public virtual string ResultCell
    {
      get
      {
        return mResultCell;
      }
      set
      {
        if (value == mResultCell)
          return;

        mResultCell = value;
        PropertyHasChanged("ResultCell");
      }
    }

    /// <summary>
    /// Shortcut for convenient the code when working out which matrix and control to use.
    /// </summary>
    public bool IsV6RiskAssessment
    {
      get
      {
        // -1 means no matrix has been chosen. Any value of 0 or higher, including 0, selects the
        // newer matrix path.
        return mRiskAssessmentMatrixID >= 0;
      }
    }


    /// <summary>
    /// Justification that can be used in the new scoring in risk mode.
    /// </summary>
    public virtual string Justification
    {
      get { return mJustification; }
      set
      {
        if (value == mJustification)
          return;

        mJustification = value;
        PropertyHasChanged("Justification");
      }
    }

    /// <summary>
    /// Stores what colour has been picked for the risk mode.
    /// </summary>
    public virtual Color RiskColour
    {
      // The colour is stored as a packed ARGB integer. The default 0 comes back as fully
      // transparent black.
      get { return Color.FromArgb(mRiskColour); }
      // Unlike the other setters, this one marks the object changed even when the same colour is
      // assigned again.
      set { mRiskColour = value.ToArgb(); PropertyHasChanged("RiskColour"); }
    }

    /// <summary>
    /// Has perspectives.
    /// </summary>
    [Visibility(VisibilityTargets.BacchusPROVocabulary)]
    public virtual OccurrenceIncidentRiskAssessmentPerspectiveCollection AssessmentPerspectivesCollection
    {
      get
      {
        // Null after any fetch until LoadAssessmentPerspectivesCollection is called, so callers
        // must load it first or check for null.
        return mAssessmentPerspectivesCollection;
      }
    }

    public virtual void LoadAssessmentPerspectivesCollection()
    {
      // Returning early keeps an already loaded collection, and any unsaved edits in it, from
      // being replaced by a fresh database copy.
      if (this.mAssessmentPerspectivesCollection != null)
        return;

      this.mAssessmentPerspectivesCollection = OccurrenceIncidentRiskAssessmentPerspectiveCollection.GetAssessmentPerspectiveCollection(this);
      this.mAssessmentPerspectivesCollection.CompleteLazyLoad(this);
    }

    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      FetchViaColumnNames(reader);
      // textBased is always passed as true, whatever the caller supplied. Child collections are
      // reset last so that perspectives are loaded lazily for the values just read.
      base.Fetch(reader, true);
      ResetChildCollections();
    }

    protected virtual void FetchViaColumnNames(SafeDataReader reader)
    {
      SetID(reader.GetInt32("ID"));
      SetParentID(reader.GetInt32("IncidentID"));
      mTitle = reader.GetString("Title");
      mMatrixUsed = reader.GetString("MatrixUsed");
      mMatrixXValue = reader.GetString("MatrixXValue");
      mMatrixYValue = reader.GetString("MatrixYValue");
      mRiskValue = reader.GetString("RiskValue");
      mComment = reader.GetString("Comment");
      mMatrixXAxisTitle = reader.GetString("MatrixXAxisTitle");
      mMatrixYAxisTitle = reader.GetString("MatrixYAxisTitle");
      mOwnerPersonID = reader.GetInt32("OwnerPersonID");
      mOwnerPersonName = reader.GetString("OwnerPersonName");
      // Passing the current field's EmptyIsMin keeps the empty-is-minimum behaviour set by the
      // field initialiser.
      mPerformedDate = reader.GetSmartDate("PerformedDate", mPerformedDate.EmptyIsMin);
      mDefaultActionID = reader.GetInt32("DefaultActionID");
      mDefaultActionName = reader.GetString("DefaultActionName");
      mFindingID = reader.GetInt32("FindingID");
      mFindingStageID = reader.GetInt32("FindingStageID");
      mNCID = reader.GetInt32("NCID");
      mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
      mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
      // Copies the first 8 bytes of the Version column into VersionString, which must therefore
      // hold at least 8 bytes.
      reader.GetBytes("Version", 0, this.VersionString, 0, 8);
      mRiskAssessmentMatrixID = reader.GetInt32("RiskAssessmentMatrixID");
      mResultCell = reader.GetString("ResultCell");
      mJustification = reader.GetString("Justification");
      mRiskColour = reader.GetInt32("RiskColour");
    }

    protected override void ResetChildCollections()
    {
      // Setting the field to null makes the next LoadAssessmentPerspectivesCollection call fetch
      // again, and makes IsDirty and DoUpdateChildCollections ignore perspectives until then.
      this.mAssessmentPerspectivesCollection = null;
    }

    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Perspectives that were never loaded cannot have changed, so nothing is sent for them.
      if (mAssessmentPerspectivesCollection != null)
      {
        mAssessmentPerspectivesCollection.Update(this, args);
      }
    }

    protected override void ReFetch()
    {
    }

    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      // Deletes rely entirely on the base parameters; everything below is only for Insert and
      // Modify.
      if (updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      Collection<IDataParameter> parameterList = new Collection<IDataParameter>();

      // Only Modify sends ID. An insert goes out without one.
      if (updateType == BusinessBaseUpdateType.Modify)
        parameterList.Add(ConnectionFactory.GetParameter("ID", this.ID, -1, "Sql"));

      // Each third argument matches the field's initial default: -1 for IDs, the empty string for
      // text, null for dates.
      parameterList.Add(ConnectionFactory.GetParameter("Title", mTitle, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("MatrixUsed", mMatrixUsed, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("MatrixXValue", mMatrixXValue, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("MatrixYValue", mMatrixYValue, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("RiskValue", mRiskValue, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("Comment", mComment, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("MatrixXAxisTitle", mMatrixXAxisTitle, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("MatrixYAxisTitle", mMatrixYAxisTitle, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("PerformedDate", this.mPerformedDate.DBValue, null, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("DefaultActionID", this.mDefaultActionID, -1, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("FindingID", this.mFindingID, -1, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("NCID", this.mNCID, -1, "Sql"));

      if (updateType == BusinessBaseUpdateType.Insert)
      {
        // Parent incident, creator and creation date go out only on insert, so a modify never
        // changes them.
        parameterList.Add(ConnectionFactory.GetParameter("IncidentID", this.ParentID, -1, "Sql"));
        parameterList.Add(ConnectionFactory.GetParameter("CreatedByPersonID", this.mCreatedByPersonID, -1, "Sql"));
        parameterList.Add(ConnectionFactory.GetParameter("DateCreated", this.mDateCreated.DBValue, null, "Sql"));
      }

      // These four are appended after the insert-only block, so parameter positions differ between
      // Insert and Modify; only the names line up.
      parameterList.Add(ConnectionFactory.GetParameter("RiskAssessmentMatrixID", this.mRiskAssessmentMatrixID, -1, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("ResultCell", this.mResultCell, string.Empty, "Sql"));
      parameterList.Add(ConnectionFactory.GetParameter("Justification", this.mJustification, string.Empty, "Sql"));
      // Unlike the other integer fields, RiskColour is paired with null rather than -1, because 0
      // is its default.
      parameterList.Add(ConnectionFactory.GetParameter("RiskColour", this.mRiskColour, null, "Sql"));

      return parameterList;
    }

    /// <remarks>
    /// When SelfRefresh has been used to reload the values in the object into a new object, this method
    /// will write all these important values from the new object into our object - thus refreshing it.
    /// </remarks>
    protected override void CopyValuesFrom(T refreshed)
    {
      // A null refreshed object leaves every field as it was. The ID, VersionString and
      // perspectives collection are not copied.
      if (refreshed != null)
      {
        this.mTitle = refreshed.Title;
        this.mMatrixUsed = refreshed.MatrixUsed;
        this.mMatrixXValue = refreshed.MatrixXValue;
        this.mMatrixYValue = refreshed.MatrixYValue;
        this.mRiskValue = refreshed.RiskValue;
        this.mComment = refreshed.Comment;
        this.mMatrixXAxisTitle = refreshed.MatrixXAxisTitle;
        this.mMatrixYAxisTitle = refreshed.MatrixYAxisTitle;
        this.mOwnerPersonID = refreshed.OwnerPersonID;
        this.mOwnerPersonName = refreshed.OwnerPersonName;
        // Both dates are copied as formatted text, so they are re-parsed into this object's
        // SmartDate fields rather than assigned directly.
        this.mPerformedDate.Text = refreshed.PerformedDate;
        this.mDefaultActionID = refreshed.DefaultActionID;
        this.mDefaultActionName = refreshed.DefaultActionName;
        this.mFindingID = refreshed.FindingID;
        this.mFindingStageID = refreshed.FindingStageID;
        this.mNCID = refreshed.NCID;
        this.mCreatedByPersonID = refreshed.CreatedByPersonID;
        this.mDateCreated.Text = refreshed.DateCreated;
        this.mRiskAssessmentMatrixID = refreshed.RiskAssessmentMatrixID;
        this.mResultCell = refreshed.ResultCell;
        this.mJustification = refreshed.Justification;
        // Converts back to the packed integer, the reverse of the RiskColour getter.
        this.mRiskColour = refreshed.RiskColour.ToArgb();
      }
    }

    protected override void AddClientSideRules()
    {
      // Length limits, in characters: Title, Comment and Justification 2000; the matrix, risk
      // value and axis-title fields 200; ResultCell 10.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Title", string.Empty, 2000));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixUsed", string.Empty, 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixXValue", string.Empty, 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixYValue", string.Empty, 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RiskValue", string.Empty, 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Comment", string.Empty, 2000));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixXAxisTitle", string.Empty, 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MatrixYAxisTitle", string.Empty, 200));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ResultCell", string.Empty, 10));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Justification", string.Empty, 2000));

      // Title is the only field this class makes required; derived classes add their own
      // required-field rules.
      ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("Title", string.Empty));
    }

    #endregion

    #region System Fields

    protected string mTitle = string.Empty;
    protected string mMatrixUsed = string.Empty;
    protected string mMatrixXValue = string.Empty;
    protected string mMatrixYValue = string.Empty;
    protected string mRiskValue = string.Empty;
    protected string mComment = string.Empty;
    protected string mMatrixXAxisTitle = string.Empty;
    protected string mMatrixYAxisTitle = string.Empty;
    protected int mOwnerPersonID = -1;
    protected string mOwnerPersonName = string.Empty;
    /// <summary>
    /// Dates start empty, and empty is treated as the minimum date, which gives the -IsEmpty checks
    /// and DateTime.MinValue results seen elsewhere.
    /// </summary>
    protected SmartDate mPerformedDate = new SmartDate(true);
    protected int mDefaultActionID = -1;
    protected string mDefaultActionName = string.Empty;
    protected int mFindingID = -1;
    protected int mFindingStageID = -1;
    protected int mNCID = -1;
    protected int mCreatedByPersonID = -1;
    protected SmartDate mDateCreated = new SmartDate(true);
    /// <summary>
    /// Private, so derived classes read and write the colour only through RiskColour and its ARGB
    /// conversion.
    /// </summary>
    private int mRiskColour;

    /// <summary>
    /// Starts at -1, so a new assessment is not on the newer matrix path until a matrix ID is
    /// assigned.
    /// </summary>
    protected int mRiskAssessmentMatrixID = -1;

    protected string mResultCell = string.Empty;

    /// <summary>
    /// This is used in the new scoring system that allows justification.
    /// </summary>
    protected string mJustification = string.Empty;

    /// <summary>
    /// A brand-new assessment starts with an empty collection that can be edited at once. Fetched
    /// objects have it set to null by ResetChildCollections.
    /// </summary>
    [RegisterNotify("___ALL_EVENTS___")]
    protected OccurrenceIncidentRiskAssessmentPerspectiveCollection mAssessmentPerspectivesCollection = OccurrenceIncidentRiskAssessmentPerspectiveCollection.NewAssessmentPerspectivesCollection();
    #endregion
 
  }
}
