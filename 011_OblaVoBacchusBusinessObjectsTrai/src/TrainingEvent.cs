/*
 * Defines the training event business object: its scheduled and completed dates, trainer,
 * location, document revision and renewal settings, plus three child collections (attachments,
 * attendees, notes) that are either loaded with the event or fetched lazily on first access. Data
 * arrives through Fetch and the column-name or index readers, whose column order must match
 * GetPropertiesForType, and goes out through GetParametersCollection and the child collection
 * updates. Per-instance security is calculated in ApplySecurity, which can widen view rights
 * through notes and attendees. Saving runs DoBeforeUpdate, which flags requirement changes and
 * sets attendee renewal dates, then DoUpdateThis and DoUpdateChildCollections, which unmeet and
 * meet affected requirements in the same transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;

using CSLA;
using CSLA.Data;
using CSLAUtils = OblaVo.CSLAUtils;
using CSLAUtilsSes = OblaVo.CSLAUtils.Session;
using Security = OblaVo.Bacchus.Security;
using VJFilters = OblaVo.Filters.Conditions;
using VJQueryBuilder = OblaVo.QueryBuilder;


using BDCE = OblaVo.Bacchus.BusinessObjects.Common;
using BDCT = OblaVo.Bacchus.BusinessObjects.CommonTypes;
using BDT = OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using BDA = OblaVo.Bacchus.BusinessObjects.Attributes;
using BDAD = OblaVo.Bacchus.BusinessObjects.Administration;


namespace OblaVo.Bacchus.BusinessObjects.Training
{
  [Serializable()]
  [BDA.ListType(typeof(TrainingEventsList))]
  public class TrainingEvent : BDT.TrainingEventBase, BDCE.ISupportAttachment, BDCE.ISupportDeleteStatusCheck, BDCE.ISupportNotes
  {
    /// <summary>
    /// Cached answers for the attendee count and whether the current user can complete their
    /// evaluation; each value is trusted only while its matching IsValid flag is true, and
    /// ResetCalculatedValues or a fresh attendee load clears the flags.
    /// </summary>
    internal bool mEvaluationsRequired = false;
    internal AffectedRequirementsList mAffectedRequirements;

    internal int mAttendeesCount = 0;
    internal bool mAttendeesCountIsValid = false;

    internal bool mCanCompleteMyEvaluation = false;
    internal bool mCanCompleteMyEvaluationIsValid = false;

    /// <summary>
    /// Set in DoBeforeUpdate and consumed later in the same save: MeetRequirements and
    /// UnmeetRequirements run only when these are true and reset them to false once they finish.
    /// </summary>
    internal bool mMeetRequirements = false;
    internal bool mUnMeetRequirements = false;

    /// <summary>
    /// True only when all three child collections are in memory; any of them is null while it waits
    /// to be lazily loaded.
    /// </summary>
    public bool FullyLoaded
    {
      get { return (this.AttachmentsLoaded && this.AttendeesLoaded && this.NotesLoaded); }
    }

    #region " Attributes "

    /// <summary>
    /// Identifier fields use -1 for "not set", which the validation rules, TrainerName and
    /// GetParametersCollection all test for. The SmartDate(true) constructor treats an empty date
    /// as the minimum date.
    /// </summary>
    internal int mEventTemplateID = -1;
    internal int mDocumentRevisionID = -1;
    internal string mDocumentRevision = String.Empty;
    internal SmartDate mScheduledDate = new SmartDate(true);
    internal SmartDate mCompletedDate = new SmartDate(true);

    internal int mTrainerSupplierID = -1;
    internal string mTrainerSupplierName = String.Empty;

    internal int mTrainerPersonID = -1;
    internal string mTrainerPersonName = String.Empty;

    internal int mEventLocationID = -1;
    internal string mEventLocationDescription = String.Empty;

    string mCurrentFolderName = String.Empty;

    /// <summary>
    /// Newly constructed events start with empty child collections. FetchChildren either replaces
    /// them with loaded collections or sets them to null so the property getters load them on first
    /// use.
    /// </summary>
    [AutoObserve()]
    [AutoDispose()]
    internal BDCE.AttachmentsCollection2 mAttachments = BDCE.AttachmentsCollection2.NewAttachmentsCollection();

    [AutoObserve()]
    [AutoDispose()]
    internal AttendeesCollection mAttendees = AttendeesCollection.NewAttendeesCollection();

    [AutoObserve()]
    [AutoDispose()]
    internal TrainingEventNotesCollection mNotes = TrainingEventNotesCollection.NewTrainingEventNotesCollection();

    /// <summary>
    /// Private constructors, so instances come only from the NewTrainingEvent and GetTrainingEvent
    /// factories. RegisterToObjects runs before the defaults are applied.
    /// </summary>
    private TrainingEvent()
      : base()
    {
      RegisterToObjects();
      // New events default to the Unclassified category, with renewal measured in months.
      mEventCategoryID = (int)BDT.SystemTrainingEventCategory.Unclassified;
      m_RenewMeasure = (int)BDT.TrainingEventRenewMeasure.Months;
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so registration and defaults happen before
    /// the ID is assigned.
    /// </summary>
    private TrainingEvent(int ID)
      : this()
    {
      this.SetID(ID);
    }

    /// <summary>
    /// Appends the revision reference when it is not blank; for example, title "Induction" with
    /// revision "B" gives "Induction - B", while a whitespace-only revision gives just "Induction".
    /// </summary>
    public string CalculatedTitle
    {
      get
      {
        if (mDocumentRevision.Trim().Length > 0)
          return String.Format("{0} - {1}", mTitle, mDocumentRevision);
        return mTitle;
      }
    }
    #region "Label Details"

    /// <summary>
    /// Overridden only to attach the key-field and UI visibility attributes; the value is held by
    /// the base class.
    /// </summary>
    [BDA.SystemKeyField("EventTemplateID")]
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public override string Title
    {
      get
      {
        return base.Title;
      }
      set
      {
        base.Title = value;
      }
    }

    /// <summary>
    /// Gets/Sets the EventTemplateID value.
    /// </summary>
    public int EventTemplateID
    {
      get
      {
        return mEventTemplateID;
      }
      set
      {
        if (mEventTemplateID != value)
        {
          mEventTemplateID = value;
          MarkDirtyNotify("EventTemplateID", mEventTemplateID);
        }
      }
    }

    public BDT.TrainingEventDurationMeasure DurationMeasure
    {
      get
      {
        return (BDT.TrainingEventDurationMeasure)_DurationMeasure;
      }
      set
      {
        this._DurationMeasure = (int)value;
      }
    }

    /// <summary>
    /// Read-only here; the renewal measure is set by the constructor default, by the fetch methods
    /// or by the base class.
    /// </summary>
    public BDT.TrainingEventRenewMeasure RenewMeasure
    {
      get
      {
        return (BDT.TrainingEventRenewMeasure)_RenewMeasure;
      }
    }

    #endregion

    /// <summary>
    /// Changing the revision ID marks the object dirty. The DocumentRevision text beside it is only
    /// a display value filled from the data reader.
    /// </summary>
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public int DocumentRevisionID
    {
      get
      {
        return mDocumentRevisionID;

      }
      set
      {
        if (mDocumentRevisionID != value)
        {
          mDocumentRevisionID = value;
          MarkDirtyNotify("DocumentRevisionID", mDocumentRevisionID);
        }
      }
    }

    [BDA.SystemKeyField("DocumentRevisionID")]
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public string DocumentRevision
    {
      get { return mDocumentRevision; }
      set { mDocumentRevision = value; }
    }

    #region "Date Details"

    /// <summary>
    /// An event counts as scheduled only while it has a scheduled date and no completed date, so
    /// completing an event makes it stop reporting as scheduled.
    /// </summary>
    public bool Scheduled
    {
      get { return (Complete == false && ScheduledDate != string.Empty); }
    }

    public string ScheduledDate
    {

      // Formatting is reapplied on every read, so the returned text follows whatever date format
      // is current at that moment.
      get
      {
        // Apply the current Date Format value
        BDCT.DateFormat.ApplyFormat(mScheduledDate);

        // Return the date value as a string
        return mScheduledDate.Text;

      }
      set
      {
        // The new text is compared with the current formatted text, and the object is marked dirty
        // only when they differ; assigning Text makes SmartDate parse the string.
        if (value != mScheduledDate.Text)
        {
          mScheduledDate.Text = value;
          MarkDirtyNotify("ScheduledDate", mScheduledDate.Text);
        }
      }
    }

    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public DateTime ScheduledDateTime
    {
      get
      {
        return mScheduledDate.Date;

      }
    }

    /// <summary>
    /// Completion is derived entirely from whether the completed date text is non-empty; there is
    /// no separate completion flag.
    /// </summary>
    public bool Complete
    {
      get { return CompletedDate != string.Empty; }
    }

    public string CompletedDate
    {

      get
      {
        // Apply the current Date Format value
        BDCT.DateFormat.ApplyFormat(mCompletedDate);

        // Return the date value as a string
        return mCompletedDate.Text;

      }
      set
      {
        if (value != mCompletedDate.Text)
        {
          mCompletedDate.Text = value;
          MarkDirtyNotify("CompletedDate", mCompletedDate.Text);
        }
      }
    }

    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public DateTime CompletedDateTime
    {
      get
      {
        return mCompletedDate.Date;

      }
    }

    #endregion

    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public bool EvaluationsRequired
    {
      get
      {
        return mEvaluationsRequired;

      }
      set
      {
        if (value != mEvaluationsRequired)
        {
          mEvaluationsRequired = value;
          MarkDirtyNotify("EvaluationsRequired", mEvaluationsRequired);
        }
      }
    }

    public int TrainerSupplierID
    {
      get
      {
        return mTrainerSupplierID;

      }
      // Supplier and person trainers are mutually exclusive: setting a supplier clears the person
      // ID, and setting a person clears the supplier ID below.
      set
      {

        if (mTrainerSupplierID != value)
        {
          mTrainerSupplierID = value;
          mTrainerPersonID = -1;
          MarkDirtyNotify("TrainerSupplierID", mTrainerSupplierID);
        }
      }
    }

    [BDA.SystemKeyField("TrainerSupplierID")]
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public string TrainerSupplierName
    {
      get
      {

        return mTrainerSupplierName;
      }
      set
      {
        mTrainerSupplierName = value;
      }
    }

    public int TrainerPersonID
    {

      get
      {
        return mTrainerPersonID;

      }
      set
      {

        if (mTrainerPersonID != value)
        {
          mTrainerPersonID = value;
          mTrainerSupplierID = -1;
          MarkDirtyNotify("TrainerPersonID", mTrainerPersonID);
        }
      }
    }

    [BDA.SystemKeyField("TrainerPersonID")]
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public string TrainerPersonName
    {
      get
      {

        return mTrainerPersonName;
      }
      set
      {
        mTrainerPersonName = value;
      }
    }

    /// <summary>
    /// A supplier ID of -1 means a person trainer is used, so the person's name is returned in that
    /// case and the supplier's name otherwise.
    /// </summary>
    public string TrainerName
    {
      get
      {
        if (mTrainerSupplierID == -1)
          return TrainerPersonName;
        else
          return TrainerSupplierName;
      }
    }

    public int EventLocationID
    {
      
      get
      {
        return mEventLocationID;

      }
      set
      {
        
        if (mEventLocationID != value)
        {
          mEventLocationID = value;
          MarkDirtyNotify("EventLocationID", mEventLocationID);
        }
      }
    }

    [BDA.SystemKeyField("EventLocationID")]
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public string EventLocationDescription
    {
      get
      {

        return mEventLocationDescription;
      }
    }

    public AffectedRequirementsList AffectedRequirements
    {
      get
      {
        return mAffectedRequirements;
      }
    }

    #region " Child Lists "
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public BDCE.AttachmentsCollection Attachments
    {
      // A null field means the collection was deferred; it is loaded now and passed to the lazy
      // load manager along with the current EditLevel, so its undo level matches the parent's.
      get
      {
        if (mAttachments == null)
        {
          mAttachments = BDCE.AttachmentsCollection2.GetAttachmentsCollection(this);
          LazyLoadManager.CompleteLazyLoad(this, mAttachments, EditLevel);
        }
        return mAttachments;
      }
    }

    public bool AttachmentsLoaded
    {
      get { return (mAttachments != null); }
    }

    public bool AttendeesLoaded
    {
      get { return (mAttendees != null); }
    }

    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public AttendeesCollection Attendees
    {
      // Loading attendees here also clears both cached values, so the count and evaluation flag
      // are recalculated from the collection that was just loaded.
      get
      {
        if (mAttendees == null)
        {
          mAttendees = AttendeesCollection.GetAttendeesCollection(this);
          LazyLoadManager.CompleteLazyLoad(this, mAttendees, EditLevel);
          mAttendeesCountIsValid = false;
          mCanCompleteMyEvaluationIsValid = false;
        }
        return mAttendees;
      }
    }

    public int AttendeesCount
    {
      // When the cache is invalid, reading Attendees.Count may itself trigger the lazy attendee
      // load. DoGetLazyLoadData can fill this cache from the database so that no load is needed.
      get
      {
        if (!mAttendeesCountIsValid)
        {
          mAttendeesCount = Attendees.Count;
          mAttendeesCountIsValid = true;
        }
        return mAttendeesCount;
      }
    }

    public bool CanCompleteMyEvaluation
    {
      get
      {
        // True only when the current user appears as an attendee and that attendee's evaluation is
        // not yet complete; it is false if the user is not an attendee.
        if (!mCanCompleteMyEvaluationIsValid)
        {
          Attendee attendee = Attendees.UserAsAttendee;
          mCanCompleteMyEvaluation = ((attendee != null) && (!attendee.Evaluation.Complete));
          mCanCompleteMyEvaluationIsValid = true;
        }
        return mCanCompleteMyEvaluation;
      }
    }

    public bool NotesLoaded
    {
      get { return (mNotes != null); }
    }

    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public TrainingEventNotesCollection Notes
    {
      get
      {
        if (mNotes == null)
        {
          mNotes = TrainingEventNotesCollection.GetTrainingEventNotesCollection(this);
          LazyLoadManager.CompleteLazyLoad(this, mNotes, EditLevel);
        }
        return mNotes;
      }
    }

    #endregion

    /// <summary>
    /// A stored measure below 1 is treated as unset and shows as blank; otherwise the enum value is
    /// used as an index into the cached label array.
    /// </summary>
    [BDA.Visibility(BDA.VisibilityTargets.UI)]
    public string DurationMeasureName
    {
      get
      {
        if (_DurationMeasure < 1)
          return string.Empty;
        return DurationMeasureLabel(DurationMeasure);
      }
    }

    static string[] mDurationMeasureLabels;
    /// <summary>
    /// Labels are built once and cached in a static field shared by all instances. The array is
    /// indexed by the enum's integer value, so it must cover every measure that can be stored.
    /// </summary>
    public static string[] DurationMeasureLabels()
    {
      if (mDurationMeasureLabels == null)
      {
        mDurationMeasureLabels = BDCT.EnumUtils.GetLabels(Strings.rm, typeof(BDT.TrainingEventDurationMeasure), BDT.TrainingEventDurationMeasure.Undefined, "S{0}");
      }
      return mDurationMeasureLabels;
    }

    static string DurationMeasureLabel(BDT.TrainingEventDurationMeasure value)
    {
      return DurationMeasureLabels()[(int)value];
    }

    /// <summary>
    /// Follows the same rule as DurationMeasureName: a renewal measure below 1 produces an empty
    /// string.
    /// </summary>
    public string RenewMeasureName
    {
      get
      {
        if (this._RenewMeasure < 1)
          return string.Empty;
        return RenewMeasureLabel(RenewMeasure);
      }
    }

    static string[] mRenewMeasureLabels;
    public static string[] RenewMeasureLabels()
    {
      if (mRenewMeasureLabels == null)
      {
        mRenewMeasureLabels = BDCT.EnumUtils.GetLabels(Strings.rm, typeof(BDT.TrainingEventRenewMeasure), BDT.TrainingEventRenewMeasure.Undefined, "S{0}");
      }
      return mRenewMeasureLabels;
    }

    static string RenewMeasureLabel(BDT.TrainingEventRenewMeasure value)
    {
      return RenewMeasureLabels()[(int)value];
    }

    public string CurrentFolderName
    {
      get { return mCurrentFolderName; }
      set
      {
        this.mCurrentFolderName = value;
      }
    }

    /// <summary>
    /// CopyValuesTo pulls values from the argument into this object, so this copies from the given
    /// event or template. When the source is a template, its ID becomes this event's template link.
    /// The empty property name marks the object dirty without naming a single changed field.
    /// </summary>
    public void CopyFrom(BDT.TrainingEventBase trainingEvent)
    {
      this.CopyValuesTo(trainingEvent);
      if (trainingEvent is BDT.TrainingEventTemplate)
        this.mEventTemplateID = trainingEvent.ID;
      MarkDirtyNotify("", "");
    }

    /// <summary>
    /// Creates a new instance of the <see cref="TrainingEvent"/> object.
    /// </summary>
    /// <returns>Returns the new instance of <see cref="TrainingEvent"/> as <see cref="TrainingEvent"/>.</returns>
    public static TrainingEvent NewTrainingEvent()
    {

      // Create a new object and return it.
      return new TrainingEvent(CSLAUtilsSes.Session2.NewID);
    }

    /// <summary>
    /// The attendees field is still the empty collection the constructor created, so adding people
    /// here does not trigger a database load.
    /// </summary>
    public static TrainingEvent NewTrainingEvent(List<BDCE.ROPerson> attendees)
    {

      // Create a new object and return it.
      TrainingEvent result = new TrainingEvent(CSLAUtilsSes.Session2.NewID);
      result.Attendees.AddAttendees(attendees);
      return result;
    }

    public static TrainingEvent NewTrainingEvent(BDT.TrainingEventBase trainingEvent)
    {

      // Create a new object and return it.
      TrainingEvent newObj = new TrainingEvent(CSLAUtilsSes.Session2.NewID);
      newObj.CopyFrom(trainingEvent);
      return newObj;
    }

    /// <summary>
    /// Retrieves an instance of the <see cref="TrainingEvent"/> object.
    /// </summary>
    /// <param name="ID">The identity of the object to be retrieved.</param>
    /// <returns>Returns a new instance of the <see cref="TrainingEvent"/> object as <see cref="TrainingEvent"/>.</returns>
    public static TrainingEvent GetTrainingEvent(int ID)
    {

      // create the object from the data portal and 
      // return it.
      return CSLAUtilsSes.Session2.Instance().GetObject(new BDCE.BacchusBusinessBase2.DefaultCriteria(ID, typeof(TrainingEvent))) as TrainingEvent;
    }

    /// <summary>
    /// Passes false for textBased, so for viewable events FetchChildren leaves the child
    /// collections null and they load lazily on first access.
    /// </summary>
    public static TrainingEvent GetTrainingEvent(SafeDataReader reader)
    {

      TrainingEvent newObj = new TrainingEvent();
      newObj.Fetch(reader, false);

      return newObj;
    }

    /// <summary>
    /// Negative renewal values and measures from the database are clamped to 0, which the name
    /// properties and DoBeforeUpdate then treat as unset or non-renewing. Children are handled only
    /// when mCanView is set; otherwise the child fields keep whatever they already held.
    /// </summary>
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      base.Fetch(reader, textBased);
      if (this.mRenewValue < 0)
        this.mRenewValue = 0;
      if (this.m_RenewMeasure < 0)
        this.m_RenewMeasure = 0;

      if (mCanView)
      {
        FetchChildren(textBased);
      }
    }

    /// <summary>
    /// Reads by column name; the fields match those added in GetPropertiesForType, with DocumentID
    /// coming from the revision's document and the renewal settings coming from the template.
    /// </summary>
    protected override void FetchViaColumnNames(SafeDataReader reader)
    {
      base.FetchViaColumnNames(reader);

      mEventTemplateID = reader.GetInt32("EventTemplateID");
      mDocumentID = reader.GetInt32("DocumentID");
      mRenewValue = reader.GetInt32("RenewValue");
      _RenewMeasure = reader.GetInt32("RenewMeasure");
      mDocumentRevisionID = reader.GetInt32("DocumentRevisionID");
      mDocumentRevision = reader.GetString("DocumentRevision");
      mScheduledDate = reader.GetSmartDate("ScheduledDate", true);
      mCompletedDate = reader.GetSmartDate("CompletedDate", true);
      mEvaluationsRequired = reader.GetBoolean("EvaluationsRequired");
      mTrainerPersonID = reader.GetInt32("TrainerPersonID");
      mTrainerPersonName = reader.GetString("TrainerPersonName");
      mTrainerSupplierID = reader.GetInt32("TrainerSupplierID");
      mTrainerSupplierName = reader.GetString("TrainerSupplierName");
      mEventLocationID = reader.GetInt32("EventLocationID");
      mEventLocationDescription = reader.GetString("EventLocationDescription");

      // Copies the first eight bytes of the Version column into VersionString.
      reader.GetBytes("Version", 0, this.VersionString, 0, 8);

      this.DoGetLazyLoadData();

    }

    /// <summary>
    /// Reading starts right after the base class's columns, so the order of the reads below must
    /// match exactly the order of the fields added in GetPropertiesForType. Inserting or reordering
    /// a field in one place without the other shifts every later read.
    /// </summary>
    protected override void FetchViaIndex(SafeDataReader reader)
    {
      base.FetchViaIndex(reader);

      int i = BDT.TrainingEventBase.GetSelectProperties().Count;

      mEventTemplateID = reader.GetInt32(i++);
      mDocumentID = reader.GetInt32(i++);
      mRenewValue = reader.GetInt32(i++);
      _RenewMeasure = reader.GetInt32(i++);
      mDocumentRevisionID = reader.GetInt32(i++);
      mDocumentRevision = reader.GetString(i++);
      mScheduledDate = reader.GetSmartDate(i++, true);
      mCompletedDate = reader.GetSmartDate(i++, true);
      mEvaluationsRequired = reader.GetBoolean(i++);
      mTrainerPersonID = reader.GetInt32(i++);
      mTrainerPersonName = reader.GetString(i++);
      mTrainerSupplierID = reader.GetInt32(i++);
      mTrainerSupplierName = reader.GetString(i++);
      mEventLocationID = reader.GetInt32(i++);
      mEventLocationDescription = reader.GetString(i++);

      // Version is the last column, so the index is not incremented after this read.
      reader.GetBytes(i, 0, this.VersionString, 0, 8);

      this.DoGetLazyLoadData();

    }

    /// <summary>
    /// With load true, all three children are fetched immediately; with load false they are set to
    /// null so their getters fetch them on demand. RegisterToObjects runs afterwards because the
    /// child references have changed.
    /// </summary>
    private void FetchChildren(bool load)
    {

      if (load)
      {
        // Load child objects.

        mAttachments = BDCE.AttachmentsCollection2.GetAttachmentsCollection(this);

        mAttendees = AttendeesCollection.GetAttendeesCollection(this);

        mNotes = TrainingEventNotesCollection.GetTrainingEventNotesCollection(this);
      }
      else
      {
        mAttachments = null;    // used for lazy loading
        mAttendees = null;    // used for lazy loading
        mNotes = null;    // used for lazy loading
      }
    
      this.RegisterToObjects();
    }

    protected override void DoGetLazyLoadData()
    {

      // Start by creating a connection to the database.
      using (IDbConnection cn = base.CreateConnection())
      {

        // Open the connection.
        cn.Open();

        // Wrap the ADO.NET calls in a try..finally so we can ensure
        // that the connection will be closed if there is an error.

        try
        {

          // Create an AdoHelper which will enable us to run
          // commands against the database.
          GotDotNet.ApplicationBlocks.Data.AdoHelper adoHelper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(base.Provider);

          // Use a DataReader to get the values that will populate this object.
          using (SafeDataReader reader = new SafeDataReader(adoHelper.ExecuteReader(cn, "SelectTrainingEventLazyLoadData", new object[] { base.ID, BDCE.IdentityUtils.GetCurrentUserID() })))
          {
            // The stored procedure is expected to return two result sets: the attendee count, then
            // a number that is positive when the current user can complete their evaluation. A
            // cache is marked valid only when its row is present, so a missing result leaves that
            // value to be computed from the Attendees collection later.
            try
            {
              if (reader.Read())
              {
                this.mAttendeesCount = reader.GetInt32(0);
                this.mAttendeesCountIsValid = true;
              }
              if (reader.NextResult() && reader.Read())
              {
                this.mCanCompleteMyEvaluation = (reader.GetInt32(0) > 0) ? true : false;
                this.mCanCompleteMyEvaluationIsValid = true;
              }

            }
            finally
            {
              reader.Close();
            }
          }
        }
        finally
        {
          cn.Close();
        }
      }
    }

    /// <summary>
    /// Invalidating only the flags is enough; the next read of AttendeesCount or
    /// CanCompleteMyEvaluation recalculates its value.
    /// </summary>
    protected override void ResetCalculatedValues()
    {
      this.mAttendeesCountIsValid = false;
      this.mCanCompleteMyEvaluationIsValid = false;
    }

    /// <summary>
    /// Instance permissions start from the security service. If the event itself is not viewable,
    /// the notes' permissions are merged in and the view check is repeated. If it is still not
    /// viewable, viewing any single attendee is enough to grant view. Attendee permissions are
    /// gathered separately in secChildI, and only commands belonging to the TrainingEvent object
    /// type are merged at the end.
    /// </summary>
    protected override void ApplySecurity()
    {

      // create client object for Security Service
      Bacchus.ServiceClient.SecurityClient ssC = Bacchus.ServiceClient.SecurityClient.GetInstance();

      // retrieve current user details
      BDCE.BacchusIdentity bi = (BDCE.BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;

      // Calculate extended security information
      this.ExtendedSecurityInfo = ssC.GetInstanceSpecificPermissions(bi.SessionID, this, Bacchus.Security.Common.SecurableObjectType.TrainingEvent, bi.UserID, base.ID);

      // Interogate permissions for this instance
      this.mCanView = ssC.CanView(bi.SessionID, this, Bacchus.Security.Common.SecurableCommandID.TrainingEvent_Can_View);

      // Apply local extensions, if required
      if (!this.mCanView)
      {
        // Users can view event if they can view notes
        this.mNotes = TrainingEventNotesCollection.GetTrainingEventNotesCollection(this);
        // The notes loaded for this check remain in mNotes afterwards, so a later Notes access
        // does not fetch them again.
        if (this.mNotes != null)
        {
          foreach (TrainingEventNote tn in this.mNotes)
          {
            this.ExtendedSecurityInfo = ssC.AddChildPermissions(this.ExtendedSecurityInfo, tn.ExtendedSecurityInfo);
          }
          this.mCanView = ssC.CanView(bi.SessionID, this, Bacchus.Security.Common.SecurableCommandID.TrainingEvent_Can_View);
        }
      }

      // Collects attendee-level commands apart from the event's own list so they can be adjusted
      // and filtered before being merged.
      Bacchus.Security.Common.SecurableCommandID[] secChildI = new Bacchus.Security.Common.SecurableCommandID[0];
      bool attendeesLoaded = false;
      if (!this.mCanView)
      {
        // Users can view event if they can view attendees
        this.mAttendees = AttendeesCollection.GetAttendeesCollection(this);
        attendeesLoaded = true;
        if (this.mAttendees != null)
        {
          foreach (Attendee a in this.mAttendees)
          {
            secChildI = ssC.AddChildPermissions(secChildI, a.ExtendedSecurityInfo);
            this.mCanView = this.mCanView || ssC.CanView(bi.SessionID, a, Bacchus.Security.Common.SecurableCommandID.TrainingEvent_Can_View);
          }
        }
      }

      // The mCanCompleteMyEvaluation value is the cached one, which DoGetLazyLoadData may have
      // filled during the fetch. When attendees were not loaded earlier in this method, they are
      // loaded here just to read their permissions and are set back to null at the end so normal
      // lazy loading still applies.
      if (this.mCanView && this.mCanCompleteMyEvaluation)
      {
        // Show Complete My Evaluation
        if (!attendeesLoaded) { 
          this.mAttendees = AttendeesCollection.GetAttendeesCollection(this);
          if (this.mAttendees != null)
          {
            foreach (Attendee a in this.mAttendees)
            {
              secChildI = ssC.AddChildPermissions(secChildI, a.ExtendedSecurityInfo);
            }
          }
        }
        bool can = ssC.CanView(BDCE.IdentityUtils.GetCurrentUserSessionID(), this, Bacchus.Security.Common.SecurableCommandID.CompleteMyEvaluationChild);
        // Determine if the CompleteMyEvaluationChild command has also been added
        //
        // PERMISSION CONFLICT:
        //    Child permissions indicate the CompleteMyEvaluationChild command
        //    is on the list (therefore the command should be visible).
        //    However, the system does not recognise the user as having a valid 
        //    Attendee Evaluation, therefore the command must not be visible.
        //
        // SOLUTION:
        //    Replace the CompleteMyEvaluationChild command in the combined list 
        //    of commands.
        //
        if (!can) { 
          for (int i = 0; i < secChildI.Length; i++)
          {
            if (secChildI[i] == Bacchus.Security.Common.SecurableCommandID.CompleteMyEvaluationChild)
            {
              secChildI[i] = Bacchus.Security.Common.SecurableCommandID.CompleteMyEvaluation;
            }
          }
        }
        else
        {
          // The permission array is fixed-size, so it is copied into a new array one slot longer
          // and CompleteMyEvaluation is placed in the last slot.
          Bacchus.Security.Common.SecurableCommandID[] extendedInfo = new Bacchus.Security.Common.SecurableCommandID[this.ExtendedSecurityInfo.Length + 1];
          this.ExtendedSecurityInfo.CopyTo(extendedInfo, 0);
          extendedInfo.SetValue(Bacchus.Security.Common.SecurableCommandID.CompleteMyEvaluation, extendedInfo.Length - 1);
          this.ExtendedSecurityInfo = extendedInfo;
        }
        if (!attendeesLoaded) { this.mAttendees = null; }
      }

      // Add only SubordinateType secuirty commands
      ArrayList trainingEventCommands = new ArrayList();
      // The filtering uses each command's object type, so only commands whose type is
      // TrainingEvent are added to this instance's permissions.
      foreach (Bacchus.Security.Common.SecurableCommandID s in secChildI)
      {
        if (BDAD.SecurableCommandUIInfo.GetSecurableObjectType(s) == Bacchus.Security.Common.SecurableObjectType.TrainingEvent)
          trainingEventCommands.Add(s);
      }
      this.ExtendedSecurityInfo = ssC.AddChildPermissions(this.ExtendedSecurityInfo, (Bacchus.Security.Common.SecurableCommandID[])trainingEventCommands.ToArray(typeof(Bacchus.Security.Common.SecurableCommandID)));

    }
    #region "Data Access - Update - Children"

    /// <summary>
    /// All work here is skipped unless the object is valid and linked to a template. Requirements
    /// are to be met when the event becomes complete while the stored copy was not complete, or
    /// when there is no stored copy. They are to be unmet when a completed stored event is being
    /// deleted, or when attendees were removed from it.
    /// </summary>
    protected override void DoBeforeUpdate(BDCE.UpdateEventArgs args)
    {
      base.DoBeforeUpdate(args);
      if (IsValid && mEventTemplateID > 0)
      {
        TrainingEvent serverObject = args.ServerObject as TrainingEvent;
        mMeetRequirements = Complete && (serverObject == null || !(serverObject.Complete));
        mUnMeetRequirements = serverObject != null && ((IsDeleted && serverObject.Complete) || (serverObject.Complete && this.AttendeesLoaded && Attendees.DeletedAttendees.Count > 0));
        // Renewal dates are set when a complete, renewable event was either not renewable or not
        // complete in its stored copy. For example, completion on the 31st of a month with a
        // renewal of 1 Months gives the last day of the next month through AddMonths, and 3 Weeks
        // adds 21 days.
        if (IsRenewable && Complete && (serverObject == null || serverObject.IsRenewable == false || serverObject.Complete == false))
        {
          // If "IsRenewable changed from false to true, or if the training event was completed 
          // then the date to renew should be set for all attendees
          if (this.RenewValue > 0)
          {
            DateTime toRenewBy = this.mCompletedDate.Date;
            switch (this.RenewMeasure)
            {
              case BDT.TrainingEventRenewMeasure.Days:
                toRenewBy = toRenewBy.AddDays(this.RenewValue);
                break;
              case BDT.TrainingEventRenewMeasure.Weeks:
                toRenewBy = toRenewBy.AddDays(7 * this.RenewValue);
                break;
              case BDT.TrainingEventRenewMeasure.Months:
                toRenewBy = toRenewBy.AddMonths(this.RenewValue);
                break;
              case BDT.TrainingEventRenewMeasure.Years:
                toRenewBy = toRenewBy.AddYears(this.RenewValue);
                break;
            }
            // Reading Attendees here can trigger a lazy load, so every attendee receives the date
            // even if the collection was never opened.
            this.Attendees.SetAttendeeRenewByDates(toRenewBy);
          }
        }
        else if (IsRenewable == false && Complete && serverObject != null && serverObject.IsRenewable == true && serverObject.Complete == true)
        {
          // Remove DateToRenew for all attendees if IsRenewable changed from true to false.
          this.Attendees.SetAttendeeRenewByDates(DateTime.MinValue);
        }
      }
    }

    /// <summary>
    /// Requirements are unmet before the base update writes this row, and within the same
    /// transaction.
    /// </summary>
    protected override void DoUpdateThis(BDCE.UpdateEventArgs args)
    {
      if (mUnMeetRequirements)
        UnmeetRequirements(args);
      base.DoUpdateThis(args);
    }

    /// <summary>
    /// Each child collection is saved only if it was loaded; a null collection has nothing to save.
    /// Requirements are met last, after attendees are saved in the same transaction, so attendee
    /// lookups by person ID can find them.
    /// </summary>
    protected override void DoUpdateChildCollections(BDCE.UpdateEventArgs args)
    {

      // Use OO update to update child collections.
      if (mAttachments != null) { mAttachments.Update(this, args); }

      // Use OO update to update child collections.
      if (mAttendees != null) { mAttendees.Update(this, args); }

      // Use OO update to update child collections.
      if (mNotes != null) { mNotes.Update(this, args); }

      if (this.IsValid)
      {
        // Set attendee records with no reference to a training event to be renewed. This is to update records
        // when the existing training event is made renewable. 
        GotDotNet.ApplicationBlocks.Data.AdoHelper adoHelper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
        adoHelper.ExecuteNonQuery(args.Transaction, "SetAttendeeTrainingEventToRenewedByEventID", new object[] { this.ID });
      }

      if (mMeetRequirements)
        MeetRequirements(args);
    }

    /// <summary>
    /// Builds the SQL command parameters collection.
    /// </summary>
    /// <param name="updateType">The type of update to perform.</param>
    /// <returns>An array containing the SQL parameters.</returns>
    protected override IDataParameter[] GetParametersCollection(BDCE.BusinessBaseUpdateType updateType)
    {

      // Deletes need only the base parameters; the event-specific values are added for inserts and
      // updates.
      if (updateType == BDCE.BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      // Create an array list containing the base parameters
      IDataParameter[] paramCollection = base.GetParametersCollection(updateType);
      ArrayList paramList = new ArrayList(paramCollection);

      // The -1 passed with each ID field is the value these fields use for "not set".
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@EventTemplateID", mEventTemplateID, -1));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@DocumentRevisionID", mDocumentRevisionID, -1));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@ScheduledDate", mScheduledDate.DBValue));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@EvaluationsRequired", mEvaluationsRequired));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@TrainerPersonID", mTrainerPersonID, -1));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@TrainerSupplierID", mTrainerSupplierID, -1));
      paramList.Add(DataAccess.ConnectionFactory.GetParameter("@EventLocationID", mEventLocationID, -1));

      return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
    }
    #endregion

    #region "Meet/Unmeet Requirements"
    /// <summary>
    /// Loads unmet requirements for this event and template inside the current transaction,
    /// attaches evidence built from the matching attendee to each one and saves it, then clears the
    /// flag so the step does not repeat.
    /// </summary>
    private void MeetRequirements(BDCE.UpdateEventArgs args)
    {
      mAffectedRequirements = AffectedRequirementsList.GetUnmetAffectedRequirementsList(this.ID, this.mEventTemplateID, args.Transaction);
      foreach (AffectedRequirement ar in mAffectedRequirements)
      {
        ar.Evidence = new AffectedRequirementEvidence(this, Attendees.GetAttendeeByPersonID(ar.PersonID));
        ar.Update(this, args);
      }
      mMeetRequirements = false;
    }

    /// <summary>
    /// Clears the evidence on requirements met by this event: for every requirement when the event
    /// is deleted, or otherwise only for people whose attendee record was deleted from a loaded
    /// collection.
    /// </summary>
    private void UnmeetRequirements(BDCE.UpdateEventArgs args)
    {
      mAffectedRequirements = AffectedRequirementsList.GetMetAffectedRequirementsList(base.ID, args.Transaction);
      foreach (AffectedRequirement nr in mAffectedRequirements)
      {
        if (IsDeleted || (this.AttendeesLoaded && Attendees.IsDeletedAttendee(nr.PersonID)))
        {
          nr.Evidence = null;
          nr.Update(this, args);
        }
      }
      mUnMeetRequirements = false;
    }

    #endregion

    /// <summary>
    /// This method copies all the Bacchus enhanced field values.
    /// </summary>
    protected override void CopyValuesTo(BDCE.BacchusBusinessBase dbObj)
    {
      // Values move from dbObj into this object. If dbObj is not a TrainingEvent, only the base
      // fields are copied. Dates are copied as formatted text and parsed again by SmartDate.
      base.CopyValuesTo(dbObj);

      TrainingEvent serverState = dbObj as TrainingEvent;

      if (serverState != null)
      {

        // startcopy
        // Copy 'Bacchus enhanced' fields here
        mEventTemplateID = serverState.EventTemplateID;
        mEventLocationID = serverState.EventLocationID;
        mEventLocationDescription = serverState.EventLocationDescription;
        mTrainerSupplierID = serverState.TrainerSupplierID;
        mTrainerSupplierName = serverState.TrainerSupplierName;
        mTrainerPersonID = serverState.TrainerPersonID;
        mTrainerPersonName = serverState.TrainerPersonName;
        mCompletedDate.Text = serverState.CompletedDate;
        mScheduledDate.Text = serverState.ScheduledDate;
        mDocumentRevisionID = serverState.DocumentRevisionID;
        mDocumentRevision = serverState.DocumentRevision;
        mEvaluationsRequired = serverState.EvaluationsRequired;
        // endcopy
      }
    }

    /// <summary>
    /// Once cleared, this stays false for the rest of the instance's life, so the duplicate-title
    /// lookup runs at most until the first match or the first unchanged-title comparison.
    /// </summary>
    bool mCheckDuplicateTitle = true;
    /// <summary>
    /// Counts event templates whose title equals this event's title; any match counts as a
    /// duplicate.
    /// </summary>
    private bool IsTitleDuplicate()
    {
      BDCE.RecordsCount records = BDCE.RecordsCount.GetRecordsCount(
        new VJFilters.SimpleCondition("TrainingEventTemplate.Title",
            VJFilters.Operator.Equals, mTitle),
        "TrainingEventTemplate");
      return records.Count > 0;
    }

    protected override void CheckSimpleRules()
    {
      // startvalidation

      // Scheduled Date
      MandatoryCheck(mScheduledDate, "ScheduledDate");
      // If this is a document training event then the event template must be set
      // before the training event can be saved.
      BrokenRules.Assert("DocumentSetWithoutTemplate", Strings.GetResourceString("SDocumentNoTemplate"), "EventTemplateID", (mDocumentID != -1 && mEventTemplateID == -1));

      // If this is a document training event then the document revision must be
      // specified before the training event can be completed.
      BrokenRules.Assert("NoRevisionSelectedOnCompletion", Strings.GetResourceString("SNoRevisionSelected"), "DocumentRevisionID", (!mCompletedDate.IsEmpty && mDocumentID != -1 && mDocumentRevisionID == -1));

      // endvalidation
      base.CheckSimpleRules();
    }

    /// <summary>
    /// An unchanged title compared with the stored copy skips the lookup. The check applies only to
    /// events without a template, and a match records a broken rule against Title.
    /// </summary>
    protected override void CheckDelayedRules(BDCE.BacchusBusinessBase serverState, BDCE.BacchusBusinessBase parentServerState)
    {
      if (serverState != null)
      {
        if (((TrainingEvent)serverState).Title == mTitle)
          mCheckDuplicateTitle = false;
      }
      if (mCheckDuplicateTitle && EventTemplateID == -1 && IsTitleDuplicate())
      {
        BrokenRules.Assert("TitleMatchOnLET", Strings.GetResourceString("SLETitleExistsAsLET"), "Title", true);
        mCheckDuplicateTitle = false;
      }
      base.CheckDelayedRules();
    }

    /// <summary>
    /// Returns the collection of VJQueryBuilder.Field objects that represent this object's schema.
    /// </summary>
    /// <returns></returns>
    public static VJQueryBuilder.FieldCollection GetSelectProperties()
    {
      return GetPropertiesForType("TrainingEvent");
    }

    protected static VJQueryBuilder.FieldCollection GetPropertiesForType(string typeName)
    {
      VJQueryBuilder.FieldCollection fields = BDT.TrainingEventBase.GetPropertiesForType(typeName);
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.EventTemplateID", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.DocumentRevisionID.DocumentID", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.EventTemplateID.RenewValue", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.EventTemplateID.RenewMeasure", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.DocumentRevisionID", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.DocumentRevisionID.RevisionReference", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.ScheduledDate", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.CompletedDate", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.EvaluationsRequired", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.TrainerPersonID", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.TrainerPersonID.FullName", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.TrainerSupplierID", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.TrainerSupplierID.CalculatedPath", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.EventLocationID", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.EventLocationID.CalculatedPath", typeName)));
      fields.Add(new VJQueryBuilder.Field(String.Format("{0}.Version", typeName)));

      return fields;
    }

    /// <summary>
    /// Returns the appropriate attachment collection.
    /// </summary>
    /// <returns>Returns the collection of attachments as a BDCE.AttachmentsCollection</returns>
    public BDCE.AttachmentsCollection GetAttachmentsCollection()
    {
      return this.Attachments;
    }

    /// <summary>
    /// Starts the Status Check asynchronously.
    /// </summary>
    /// <param name="callback">The callback method which is invoked when the status check has completed.</param>
    /// <param name="state">The state object provided by the caller.</param>
    /// <returns>Returns the AsyncResult object as System.IAsyncResult</returns>
    public IAsyncResult BeginStatusCheck(AsyncCallback callback, object state)
    {
      // construct an instance of the StatusCheckAsynDelegate anonymous delegate
      BDCE.DeleteStatusCheckAsynDelegate @delegate = new BDCE.DeleteStatusCheckAsynDelegate(this.StatusCheck);
      return @delegate.BeginInvoke(callback, state);
    }

    /// <summary>
    /// Signifies that the asynchronous status check has completed.
    /// </summary>
    /// <param name="ar">The AsyncResult object.</param>
    /// <returns>Returns an instance of status check result as BDCT.IDeleteStatusCheckResult</returns>
    public BDCT.IDeleteStatusCheckResult EndStatusCheck(IAsyncResult ar)
    {
      // cast arguments 
      System.Runtime.Remoting.Messaging.AsyncResult _result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
      // Recovers the same delegate from the AsyncResult, which works only with the result returned
      // by BeginStatusCheck.
      BDCE.DeleteStatusCheckAsynDelegate _delegate = (BDCE.DeleteStatusCheckAsynDelegate)_result.AsyncDelegate;
      return _delegate.EndInvoke(ar);
    }

    /// <summary>
    /// Performs a status check and returns the result.
    /// </summary>
    /// <returns>Returns an instance of the status check result as BDCT.IDeleteStatusCheckResult</returns>
    public BDCT.IDeleteStatusCheckResult StatusCheck()
    {
      return TrainingEventDeleteStatusCheck.GetTrainingEventDeleteStatusCheck(this);
    }

    public override string FriendlyName
    {
      get
      {
        // Combines the title with the formatted scheduled date, for example "Induction - "
        // followed by the date text; an unscheduled event ends with just the separator.
        StringBuilder sb = new StringBuilder();
        sb.Append(this.mTitle);
        sb.Append(" - ");
        sb.Append(this.ScheduledDate);
        return sb.ToString();
      }
    }

    public BDCE.NotesCollection GetNotesCollection()
    {
      return Notes;
    }

    /// <summary>
    /// The creation date and creator are filled in only when they are unset, so values that already
    /// exist are kept.
    /// </summary>
    protected override void AssignServerDefaults()
    {
      if (this.mDateCreated.IsEmpty)
        this.mDateCreated.Text = DateTime.Today.ToString("g");
      if (this.mCreatedByPersonID == -1)
        this.mCreatedByPersonID = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserID();
      base.AssignServerDefaults();
    }

    protected override void CheckMyWarnings()
    {
      // Warnings are checked only for completed events that require evaluations, and reading
      // Attendees may trigger a lazy load.
      if (Complete && EvaluationsRequired)
      {
        // check for incomplete evaluations
        Attendees.CheckWarnings(this.Warnings);
      }
    }

    protected override Bacchus.Security.Common.SecurableObjectType ObjectType
    {
      get { return Bacchus.Security.Common.SecurableObjectType.TrainingEvent; }
    }

    protected override BDCT.ModuleKey Module
    {
      get
      {
        return BDCT.ModuleKey.Training;
      }
    }

    /// <summary>
    /// Adds the duration to the scheduled start according to the measure, and falls back to the
    /// start itself when the duration or measure is not positive. For Days, a start at midnight
    /// counts the first day as part of the duration: three days from midnight on the 10th ends on
    /// the 12th, while a start with a time of day ends three full days later.
    /// </summary>
    DateTime CalculatedEndDate
    {
      get
      {
        if (mDuration > 0 && this._DurationMeasure > 0)
        {
          switch (this.DurationMeasure)
          {
            case BDT.TrainingEventDurationMeasure.Hours:
              return mScheduledDate.Date.AddHours(this.mDuration);
            case BDT.TrainingEventDurationMeasure.Days:
              if (mScheduledDate.Date.TimeOfDay.Ticks > 0L)
              {
                return mScheduledDate.Date.AddDays(this.mDuration);
              }
              return mScheduledDate.Date.AddDays(this.mDuration - 1);
            case BDT.TrainingEventDurationMeasure.Weeks:
              return mScheduledDate.Date.AddDays(this.mDuration * 7);
            case BDT.TrainingEventDurationMeasure.Months:
              return mScheduledDate.Date.AddMonths(this.mDuration);
          }
        }
        return mScheduledDate.Date;
      }
    }

    public BDCE.SignaturesList Signatures
    {
      // No caching is done, so each read fetches the signature list again for this event's ID.
      get
      {
        return OblaVo.Bacchus.BusinessObjects.Common.SignaturesList.GetSignaturesList(BDCE.SignatureRecordType.TrainingEvent, base.ID);
      }
    }

    protected override BDCE.IModuleSignatureBuilder GetSignatureBuilder()
    {
      return new TrainingEventSignatureBuilder();
    }

    #endregion
  }
}
