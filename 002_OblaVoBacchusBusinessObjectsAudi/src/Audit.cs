/*
 * Holds one audit as an editable business object: its schedule, baseline, actual, acceptance and
 * closing dates, its people and category, a recurrence pattern and lazily loaded child
 * collections. Fetch either reads columns by name and loads every child, or reads by position,
 * leaves the children null for the getters to load on first use, and fills cached counts and
 * scores from one multi-result query. Derived values sit behind IsValid flags, which
 * OnNotification clears when children report changes. Saving prepares series and status state,
 * writes the audit row and then its children, and can split an occurrence out of its series into a
 * separate audit.
 */
using System;
using System.Reflection;
using CSLA;
using CSLA.Data;
using System.Security ;
using System.Collections ;
using System.Collections.Generic;
using System.Data ;
using System.Data.SqlClient ;
using GotDotNet.ApplicationBlocks.Data;
using System.Linq;
using Aspose.iCalendar;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.Audits.Utils;
using OblaVo.Bacchus.Traceability;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.Utilities;
using Observer;
using Condition = OblaVo.Filters.Conditions.Condition;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
  /// <summary>
  /// Summary description for Audit.
  /// </summary>
  [Serializable]
  [ListType(typeof(AuditsList))]
  public class Audit : BacchusAuditableBase, ISupportAttachment
  {
    #region Member Variables

    /// <summary>
    /// Category key, -1 until one is chosen; -1 breaks the NoAuditCategory rule and makes
    /// GenerateNumber and GetNumberingSequencePrefix do nothing.
    /// </summary>
    private int mAuditCategoryID ;
    private string mAuditCategoryDescription ;
	  /// <summary>
	  /// Whether the schedule is confirmed. Fetches set it from whether a baseline start exists,
	  /// and CalculateStatus, StatusIndicator, the month status and AssignServerDefaults read it.
	  /// </summary>
	  private bool mScheduleConfirmed;
	  /// <summary>
	  /// Set by callers to take this occurrence out of its series on the next save. DoBeforeUpdate
	  /// then turns it into a new or undeleted object, and DoInsertUpdate rewrites the series row.
	  /// </summary>
	  private bool mSplitFromSeries;
	  /// <summary>
	  /// When true, deleting the audit deletes its saved incident findings that have no occurrence
	  /// incident, instead of detaching them; fetches reset it to false.
	  /// </summary>
	  private bool mDeleteFindings;
	  /// <summary>
	  /// Checkout flag filled by GetCommandUpdateLogic; HasCheckouts reads it only when the
	  /// checkout collection is not reported as loaded.
	  /// </summary>
	  private bool mHasCheckouts;
    /// <summary>
    /// Cached RaiseAsIncident of the current category. It is null until first read and is
    /// recomputed by the AuditCategoryID setter.
    /// </summary>
    private bool? mRaiseAsOccIncident;
    /// <summary>
    /// iCalendar recurrence pattern text. A non-blank value marks a series, which changes
    /// IsRecurring, the parameter values and how inserts and updates behave.
    /// </summary>
    private string mSeriesInfo;

    /// <summary>
    /// Copy of the incident findings collection, built on the first read of
    /// AuditIncidentFindingsROCollection; nothing in this class clears it.
    /// </summary>
    private List<AuditIncidentFinding> mAuditIncidentFindingsROCollection;
    /// <summary>
    /// Observations filtered out of the findings collection on the first read of AuditObservations;
    /// nothing in this class clears it.
    /// </summary>
    private List<AuditObservation> mAuditObservationsCollection;
    /// <summary>
    /// Occurrence incident findings filtered out of the findings collection on first read; nothing
    /// in this class clears it.
    /// </summary>
    private List<AuditOccurrenceIncidentFinding> mAuditOccurrenceIncidentFindingsCollection;
    /// <summary>
    /// The occurrence date this object stands for within a series. RemoveFromSeries excludes it
    /// from the pattern, and CheckSeriesForDateExcluded looks for it among the saved exclusions.
    /// </summary>
    private DateTime mVirtualDate;
    /// <summary>
    /// Extra occurrence dates added by AddOccurrenceDate. RemoveFromSeries excludes them along with
    /// the virtual date and then drops the list.
    /// </summary>
    private ArrayList mOtherOccurrenceDates;

    /// <summary>
    /// Internal transient variable for unique number
    /// </summary>
    [NonSerialized]
    private string mCachedNumber;

    /// <summary>
    /// Audit number. A blank number at save makes AssignServerDefaults generate one, and
    /// CheckDelayedRules regenerates it while another audit holds the same number.
    /// </summary>
    private string mNumber;
    private string mTitle;
    /// <summary>
    /// Baseline dates and duration, set by SetBaseLine or copied from the schedule by
    /// AssignServerDefaults the first time a confirmed audit is saved without one.
    /// </summary>
    private SmartDate mBaselineStartDate;
    private SmartDate mBaselineEndDate;
    private int mBaselineDuration;
    private int mBaselineDurationUnitID;
    private string mBaselineDurationUnitName;
    /// <summary>
    /// Scheduled start. Month status, overdue and close/accept checks read it, and an empty value
    /// breaks NoScheduledDate for non-recurring audits.
    /// </summary>
    private SmartDate mScheduledStartDate;
    /// <summary>
    /// Scheduled end as stored. A date-only value entered through ScheduledEndDate is kept one day
    /// later, so the stored end is exclusive.
    /// </summary>
    private SmartDate mScheduledEndDate;
    private int mScheduledDuration;
    private int mScheduledDurationUnitID;
    private string mScheduledDurationUnitName;
    private SmartDate mActualStartDate;
    private SmartDate mActualEndDate;
    private int mActualDuration;
    private int mActualDurationUnitID;
    private string mActualDurationUnitName;
    /// <summary>
    /// Person who is to accept the report, -1 for none. A named person with no AgreedOnDate raises
    /// acceptance warnings and blocks closing.
    /// </summary>
    private int mAgreedByPersonID;
    private string mAgreedByPersonName;
    private SmartDate mAgreedOnDate;
    /// <summary>
    /// Closing date. A non-empty value makes CalculateStatus return Closed and triggers the close
    /// rules in CheckSimpleRules and CheckDelayedRules.
    /// </summary>
    private SmartDate mClosedDate;
    private SmartDate mTargetDate;
    private int mClosedByPersonID;
    private string mClosedByPersonName;
    private int mUserDefinedField1ID;
    private string mUserDefinedField1Description;
    private int mUserDefinedField2ID;
    private string mUserDefinedField2Description;
    /// <summary>
    /// Current status, loaded from the row and recomputed by CalculateStatus during saves.
    /// </summary>
    private AuditStatus mStatusID;
    private string mStatusName;
	  /// <summary>
	  /// Signature count, read only by the name-based fetch and compared in AlwaysCopyTo.
	  /// </summary>
	  private int mSignatureCount;
    private string mOverview;
    private string mTitleSource;
    private int mCreatedByPersonID;
    /// <summary>
    /// Passed to RecurringAuditsHelper when DoBeforeUpdate generates occurrence dates; defaults to
    /// DateRange.
    /// </summary>
    private SeriesBehaviour _seriesBehaviour;
    /// <summary>
    /// Date the findings were completed. AssignServerDefaults fills it from the latest closed
    /// incident when the status becomes FindingsCompleted without a date.
    /// </summary>
    private SmartDate mFindingsCompleteDate;

    /// <summary>
    /// Child collections. They are created empty for new audits and set to null by a position-based
    /// fetch until the matching property, or ApplySecurity for auditors and auditees, loads them.
    /// </summary>
    [AutoObserve, AutoDispose]
    private AuditorsCollection mAuditorsCollection ;

    [AutoObserve, AutoDispose]
    private AuditeesCollection mAuditeesCollection ;

    [AutoObserve, AutoDispose]
    private AuditChecklistsCollection mAuditChecklistsCollection ;

    [AutoObserve, AutoDispose]
    private AuditScopeItemsCollection mAuditScopeItemsCollection ;

    [AutoObserve, AutoDispose]
    private AuditNotesCollection mAuditNotesCollection ;

    [AutoObserve, AutoDispose]
    private AuditFindingsCollection mAuditFindingsCollection ;

    [AutoObserve, AutoDispose]
    private AuditIncidentFindingsCollection mAuditIncidentFindingsCollection ;

    [AutoObserve, AutoDispose]
    private AuditAttachmentsCollection mAuditAttachmentsCollection ;

    [AutoObserve, AutoDispose]
    private AuditCheckoutCollection mAuditCheckoutCollection ;

	/// <summary>
	/// Local property containing a reference to the real Audit when an audit is part of a series
	/// </summary>
	[NonSerialized, NotUndoable] private Audit mSeriesAudit ;
    /// <summary>
    /// Guards the five finding counts. The FindingsCountInvalid notification and loading the
    /// findings clear it; CalcFindingsCounts or GetCommandUpdateLogic set it.
    /// </summary>
    private bool mFindingsIsValid ;
    private int mNumberOfIncidents ;
    private int mNumberOfOccurrenceIncidents ;
    private int mNumberOfOutstandingIncidents ;
    private int mNumberOfInitiatives;
    private int mNumberOfObservations ;
    /// <summary>
    /// Lead auditor cache and its flag. CalcLeadAuditor or GetCommandUpdateLogic fill them, and the
    /// LeadAuditorInvalid notification clears the flag.
    /// </summary>
    private bool mLeadAuditorIsValid ;
    private string mLeadAuditor ;
    private int mLeadAuditorPersonID ;
    /// <summary>
    /// Auditor and auditee counts are cached only by GetCommandUpdateLogic; until then the count
    /// properties count the collections.
    /// </summary>
    private bool mAuditorsCountIsValid ;
    private int mNumberOfAuditors;
    private bool mAuditeesCountIsValid ;
    private int mNumberOfAuditees;
    /// <summary>
    /// Main scope item cache, filled by CalcMainScopeItem or GetCommandUpdateLogic and cleared by
    /// the MainScopeItemInvalid notification.
    /// </summary>
    private bool mMainScopeItemIsValid ;
    private string mMainScopeItem ;
    private int mMainScopeID ;
    private ScopeItemType mMainScopeType;
    /// <summary>
    /// Scope item count and its flag. Only GetCommandUpdateLogic sets the flag, and
    /// ScopeItemCountInvalid clears it.
    /// </summary>
    private bool mScopeItemCountIsValid ;
    private int mScopeItemCount ;
    /// <summary>
    /// Occurrence-related findings count cached by GetCommandUpdateLogic; otherwise the property
    /// counts the findings on each read.
    /// </summary>
    private int mOccurrenceIncidentRelatedFindingsCount;
    private bool mOccurrenceIncidentRelatedFindingsCountIsValid;
    /// <summary>
    /// Values GetAuditStatusInMonth returns for the month indexes just before (0) and just after
    /// (13) its twelve-month window.
    /// </summary>
    private const int BeforeIndex = 6;
    private const int AfterIndex = 7;
    /// <summary>
    /// First and last occurrence of the series, with the scheduled times added. DoBeforeUpdate
    /// computes them, and they are written to the series row or to the scheduled dates.
    /// </summary>
    private DateTime mSeriesStartDate ;
    private DateTime mSeriesEndDate ;
    [NonSerialized]
    private bool mDeleteSeries;
    /// <summary>
    /// Score caches. The update-data query fills them, and the score properties recompute them
    /// whenever the checklists are loaded.
    /// </summary>
    private int mActualScore;
    private int mAvailableScore;
    private bool mIsScoreARunningTotal;
    private bool mAllChecklistsAreNA;
    #endregion

    #region Constants

    /// <summary>
    /// Maximum trimmed title length checked by CheckSimpleRules.
    /// </summary>
    private const int TitleLength = 2000 ;
    private const int OverviewLength = 2000 ;

    #endregion

    /// <summary>
    /// Private default constructor forcing use of static factory methods (except for Clone and DataPortal)
    /// </summary>
    private Audit()
    {
      // Sets every key to -1 and every date to an empty SmartDate whose empty value counts as the
      // minimum date. It then creates empty child collections, so a new audit's lazy getters have
      // nothing to load.
      mAuditCategoryID = -1  ;
      mAuditCategoryDescription = string.Empty ;
      mSeriesInfo = string.Empty ;
      mCachedNumber = "";
      mNumber = "";
      mTitle = "";
      mBaselineStartDate = new SmartDate(true);
      mBaselineEndDate = new SmartDate(true);
      mBaselineDuration = -1;
      mBaselineDurationUnitID = -1;
      mBaselineDurationUnitName = string.Empty ;
      mScheduledStartDate = new SmartDate(true);
      mScheduledEndDate = new SmartDate(true);
      mScheduledDuration = -1;
      mScheduledDurationUnitID = -1;
      mScheduledDurationUnitName = string.Empty ;
      mActualStartDate = new SmartDate(true);
      mActualEndDate = new SmartDate(true);
      mActualDuration = -1;
      mActualDurationUnitID = -1;
      mActualDurationUnitName = string.Empty ;
      mAgreedByPersonID = -1 ;
      mAgreedByPersonName = string.Empty ;
      mAgreedOnDate = new SmartDate(true);
      mClosedDate = new SmartDate(true);
      mTargetDate = new SmartDate(true);
      mClosedByPersonID = -1;
      mClosedByPersonName = string.Empty ;
      mUserDefinedField1ID = -1;
      mUserDefinedField1Description = string.Empty ;
      mUserDefinedField2ID = -1;
      mUserDefinedField2Description = string.Empty ;
      mStatusID = AuditStatus.NotScheduled;
      mStatusName = string.Empty ;
      mOverview = "";
      mCreatedByPersonID = -1;
      _seriesBehaviour = SeriesBehaviour.DateRange;
      mFindingsCompleteDate = new SmartDate(true);
      mAuditorsCollection = AuditorsCollection.NewAuditorsCollection() ;
      mAuditeesCollection = AuditeesCollection.NewAuditeesCollection() ;
      mAuditChecklistsCollection = AuditChecklistsCollection.NewAuditChecklistsCollection() ;
      mAuditScopeItemsCollection = AuditScopeItemsCollection.NewAuditScopeItemsCollection() ;
      mAuditNotesCollection = AuditNotesCollection.NewAuditNotesCollection() ;
      mAuditFindingsCollection = AuditFindingsCollection.NewAuditFindingsCollection() ;
      mAuditIncidentFindingsCollection = AuditIncidentFindingsCollection.NewAuditIncidentFindingsCollection() ;
      mAuditAttachmentsCollection = AuditAttachmentsCollection.NewAuditAttachmentsCollection() ;
      mAuditCheckoutCollection = AuditCheckoutCollection.NewAuditCheckoutCollection();
      mLeadAuditor = string.Empty ;
	  mLeadAuditorPersonID = -1 ;
      mMainScopeItem = string.Empty ;
	  mMainScopeID = -1 ;
	  mMainScopeType = ScopeItemType.AreaOfStandard ;
      mSeriesStartDate = DateTime.MinValue ;
      mSeriesEndDate = DateTime.MinValue ;
      // Replaces the -1 durations and duration unit IDs just set with client defaults, so it must
      // follow those assignments.
      AssignClientDefaults() ;
      // FetchChildren calls this again after it replaces the collections.
      RegisterToObjects() ;
    }

    /// <summary>
    /// Also stores the ID in mOID, which series saves and GetServerObject use after the working ID
    /// changes.
    /// </summary>
    private Audit(int ID) : this()
    {
      SetID(ID) ;
      mOID = ID ;
    }

		/// <summary>
		/// Takes a fresh ID from Session2, then copies title, category, people, scope and
		/// checklists from the existing audit.
		/// </summary>
		private Audit(Audit existing) : this(Session2.NewID)
		{
			CopyFromExisting(existing) ;
		}

#region Public Properties / Methods

		/// <summary>
  /// Contains a reference to the original Audit which created this Audit as part of a recurrence
  /// </summary>
  public Audit SeriesAudit
  {
    // Set by AssignSeriesAudit for recurring audits. While it is set, the auditor and auditee
    // getters return this audit's collections.
    get { return mSeriesAudit ; }
  }

	/// <summary>
	/// Get the ScheduledStartDate as DateTime
	/// </summary>
	public DateTime ScheduledGridStart
	{
		get { return mScheduledStartDate.Date ; }
	}

	/// <summary>
	/// Get the ScheduledStartDate as DateTime
	/// </summary>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
	[Traceability.ActionSubType((int)AuditActionSubTypes.ScheduledStartDateChanged)]
	public DateTime ScheduledStart
	{
		get { return mScheduledStartDate.Date ; }
		set { 
			// Writes through Date rather than Text, so no parsing or date format applies; the
			// notification uses the ScheduledStartDate name.
			if(value != mScheduledStartDate.Date)
			{
				mScheduledStartDate.Date = value ;
				MarkDirtyNotify("ScheduledStartDate",mScheduledStartDate) ;
			}
		}
	}

	/// <summary>
	/// Get the ScheduledEndDate as DateTime
	/// </summary>
    [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    [Traceability.ActionSubType((int)AuditActionSubTypes.ScheduledEndDateChanged)]
	public DateTime ScheduledEnd
	{
		// Date-only ends are stored one day late, so this takes the day back off; the MinValue
		// check avoids subtracting below the smallest DateTime. Example: a stored end of midnight
		// on the 11th returns the 10th, while 17:30 on the 10th is returned unchanged.
		get { return mScheduledEndDate.Date.TimeOfDay.Ticks == 0 && mScheduledEndDate.Date >= DateTime.MinValue.AddDays(1) ? mScheduledEndDate.Date.Subtract(new TimeSpan(1,0,0,0)) : mScheduledEndDate.Date ; }
	}
	
	/// <summary>
	/// Get the ActualStartDate as DateTime
	/// </summary>
	public DateTime ActualStart
	{
		get { return mActualStartDate.Date ; }
	}
	
	/// <summary>
	/// Get the ActualEndDate as DateTime
	/// </summary>
	public DateTime ActualEnd
	{
		get { return mActualEndDate.Date ; }
	}
	
	/// <summary>
	/// Get the ClosedDate as DateTime
	/// </summary>
	public DateTime Closed
	{
		get { return mClosedDate.Date ; }
	}

	/// <summary>
  /// Get the AgreedOnDate as DateTime
	/// </summary>
	public DateTime AgreedOn
	{
		get { return mAgreedOnDate.Date ; }
	}

  public DateTime FindingsCompleteDateTime
  {
    get { return mFindingsCompleteDate.Date; }
  }

  public string FindingsCompleteDate
  {
    // Text form used by UpdateFromAudit and CopyValuesTo to copy this date between objects.
    get { return mFindingsCompleteDate.Text; }
  }

  /// <summary>
  /// Get or set the Audit Category ID
  /// </summary>
  public int AuditCategoryID
  {
    get { return mAuditCategoryID ; }
    set 
    {
      // An unchanged value returns early, so there is no dirty mark and no category lookup.
      if(value == mAuditCategoryID) return ;

	    mAuditCategoryID = value;
	    MarkDirtyNotify("AuditCategoryID",mAuditCategoryID) ;
      // Keeps RaiseAsOccIncident in step with the new category.
      UpdateRaiseAsOccIncident();
    }
  }
  public bool RaiseAsOccIncident
  {
    get
    {
      // Computes the value on the first read, which also covers fetched objects whose category was
      // never set through the setter.
      if(!mRaiseAsOccIncident.HasValue)
      {
        UpdateRaiseAsOccIncident();
      }
      return mRaiseAsOccIncident.HasValue && mRaiseAsOccIncident.Value;
    }
  }

  private void UpdateRaiseAsOccIncident()
  {
    // A category that cannot be found yields false.
    AuditCategory audCat = AuditCategory.GetAuditCategory(AuditCategoryID);
    mRaiseAsOccIncident = (audCat != null && audCat.RaiseAsIncident);
  }
  /// <summary>
  /// Gets the name of the Associated Audit Category Object.
  /// </summary>
  /// <value>Audit Category Name.</value>
  /// <remarks>
  /// The default Calendar is loaded in the stored proc this object is filled from.
  /// </remarks>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("AuditCategoryID")]
  public string AuditCategoryDescription
  {
    // Display text only; setting it does not mark the object dirty.
    get {return mAuditCategoryDescription; }
    set { mAuditCategoryDescription = value; }
  }

	[Visibility(VisibilityTargets.SearchCriteria, Internal = true)]
	public string SeriesInfo
	{
		get { return mSeriesInfo ; }
		set 
		{ 
			if(value != mSeriesInfo)
			{
				mSeriesInfo = value ;
				MarkDirtyNotify("SeriesInfo", mSeriesInfo);
			}
		}
	}

  /// <summary>
  /// Gets or sets the audit number. 
  /// </summary>
  /// <value>Audit Number.</value>
  /// <remarks>
  /// This value is not necessarily validated on the client because the 
  /// server must check for uniqueness of the number before it is
  /// valid, so the client must wait for the save to be called.
  /// </remarks>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public string Number
  {
    get { return mNumber; }
    set 
    { 
      // Unlike most setters here, this one marks the object dirty even when the value is
      // unchanged.
      mNumber = value;
      MarkDirtyNotify("Number", mNumber);
    }
  }

  /// <summary>
  /// Gets or sets the audit title.
  /// </summary>
  /// <value>A string value, which cannot be longer than 2000 characters.</value>
  /// <remarks>
  /// This object belongs to the base class.
  /// This value is validated on the client.
  /// </remarks>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public string Title
  {
    get { return mTitle; }
    set 
    {

      if(value != mTitle)
      { 
        mTitle = value;
        MarkDirtyNotify("Title", mTitle);
      }
    }
  }

	public string TitleSource
	{
		get { return mTitleSource; }
		set 
		{

			if(value != mTitleSource)
			{ 
				mTitleSource = value;
				MarkDirtyNotify("TitleSource", mTitleSource);
			}
		}
	}

  public string BaselineStartDate
  {
    get 
    {
		  // Applies the shared date format before reading Text, so the string follows the
		  // application's display format.
		  DateFormat.ApplyFormat(mBaselineStartDate);
	    return mBaselineStartDate.Text; 
    }
  }
  /// <summary>
  /// Two names for the same baseline start value, bound by different grids.
  /// </summary>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public DateTime BaseLineStateDateTime {get { return mBaselineStartDate.Date; } }

  /// <summary>
  /// Must be called for the Datgrid on the ApproveAuditView to be bound properly.
  /// </summary>
  public DateTime BaseLineStartDateTime { get { return mBaselineStartDate.Date; } }

  public string BaselineEndDate
  {
    get 
    { 
		  DateFormat.ApplyFormat(mBaselineEndDate);
	    return mBaselineEndDate.Text; 
    }
  }
  /// <summary>
  /// Must be called for the Search Results grid to be bound properly.
  /// </summary>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public DateTime BaseLindEndDateTime { get { return mBaselineEndDate.Date; } }
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public int BaselineDuration
  {
    get { return mBaselineDuration; }
  }

  public int BaselineDurationUnitID
  {
    get {return mBaselineDurationUnitID;}
  }

  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("BaselineDurationUnitID")]
  public string BaselineDurationUnitName
  {
    get {return mBaselineDurationUnitName; }
  }
  
  public string ScheduledStartDate
  {
    get 
    {
      DateFormat.ApplyFormat(mScheduledStartDate);
      return mScheduledStartDate.Text;
    }
		set
		{
			// Compares and assigns as text, so SmartDate parses the value; an unchanged string
			// does nothing.
			if(value != mScheduledStartDate.Text)
			{
				mScheduledStartDate.Text = value;
				MarkDirtyNotify("ScheduledStartDate", mScheduledStartDate);
			}
		}
  }
  /// <summary>
  /// Must be called for the Search Results grid to be bound properly.
	  /// </summary>
  public DateTime ScheduledStateDateTime { get { return mScheduledStartDate.Date; } }
	/// <summary>
	/// Must be called for the Datgrid on the ApproveAuditView to be bound properly.
	/// </summary>
	public DateTime ScheduledStartDateTime { get { return mScheduledStartDate.Date; } }
  
  public string ScheduledEndDate
  {
	  get 
	  { 
      // Undoes the extra day the setter adds when the stored end has no time part, and formats the
      // result as a short date. The Ticks and MinValue checks leave empty and minimum dates alone.
      if(mScheduledEndDate.Date.Ticks > 0 && mScheduledEndDate.Date.TimeOfDay.Ticks == 0 && mScheduledEndDate.Date >= DateTime.MinValue.AddDays(1))
      {
        SmartDate tempDate = new SmartDate();
        // Example: a stored midnight on the 11th is displayed as the 10th.
        tempDate.Date = mScheduledEndDate.Subtract(new TimeSpan (1,0,0,0));
        tempDate.FormatString = "{0:d}";
        return tempDate.Text;
      }
		  // Ends that have a time of day are shown as stored.
		  DateFormat.ApplyFormat(mScheduledEndDate);
      return mScheduledEndDate.Text;
	  }
	  set
	  {
		  if(value != mScheduledEndDate.Text)
		  {
			  // Assigns the text first, so the day adjustment below works on the parsed date.
			  mScheduledEndDate.Text = value;
                if (!mScheduledEndDate.IsEmpty && mScheduledEndDate.Date.TimeOfDay.Ticks == 0)
                {
                    // Add a day because it is a date range audit and the end date of the audit should include the last day.
                    mScheduledEndDate.Date = mScheduledEndDate.Add(new TimeSpan(1, 0, 0, 0));
                }
			  MarkDirtyNotify("ScheduledEndDate", mScheduledEndDate);
		  }
	  }
  }

	/// <summary>
	/// Get the ScheduledEndDate as DateTime
	/// </summary>
	public DateTime ScheduledEndDateTime
	{
		// Raw stored end, including the extra day on date-only values.
		get { return mScheduledEndDate.Date ; }
	}

    /// <summary>
    /// Determinues if an audit should be displayed as an All Day even in the calendar
    /// </summary>
    public bool AllDayEvent
    {
        get
        {
            if (!mScheduledStartDate.IsEmpty)
            {
                if (mScheduledStartDate.Date.TimeOfDay.Ticks == 0)
                {
                    if (mScheduledEndDate.IsEmpty)
                    {
                        return mScheduledEndDate.Date.TimeOfDay.Ticks == 0;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Provides the end date for calendar viewing - which if AllDayEvent is true, will need to be incremented
    /// by one day to stop the audit being displayed on the day after the end date.
    /// </summary>
    public DateTime ScheduledEndCalendar
    {
        get
        {
            // Returns the stored exclusive end unchanged, which calendar views can use directly.
            return mScheduledEndDate.Date;
        }
    }

    public string ScheduledEndDateCalendar
    {
        get
        {
            // Unlike ScheduledEndDate, this reads and writes the stored value without removing or
            // adding a day. CopyValuesTo relies on this to copy the end exactly as stored.
            DateFormat.ApplyFormat(mScheduledEndDate);
            return mScheduledEndDate.Text;
        }
        set
        {
            if (value != mScheduledEndDate.Text)
            {
                mScheduledEndDate.Text = value;
                MarkDirtyNotify("ScheduledEndCalendar", mScheduledEndDate);
            }
        }
    }
	
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public int ScheduledDuration
  {
    get { return mScheduledDuration; }
    set
	{
		if(value != mScheduledDuration)
		{
			mScheduledDuration = value;
			MarkDirtyNotify("ScheduledDuration", mScheduledDuration);
		}
	}
  }

  public int ScheduledDurationUnitID
  {
    get { return mScheduledDurationUnitID; }
    set
	{
		if(value != mScheduledDurationUnitID)
		{
			mScheduledDurationUnitID = value;
			MarkDirtyNotify("ScheduledDurationUnitID", mScheduledDurationUnitID);
		}
	}
  }

  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("ScheduledDurationUnitID")]
  public string ScheduledDurationUnitName
  {
    get { return mScheduledDurationUnitName; }
  }

  public string ScheduledDisplayDuration
  {
    // Joins the number and the unit name; for example, 3 and unit name U give "3 U".
    get {return string.Format("{0} {1}", mScheduledDuration, mScheduledDurationUnitName);}
  }

  public bool ScheduleConfirmed
  {
    get {return mScheduleConfirmed;}
    set
    {
      if(value != mScheduleConfirmed)
      {
        mScheduleConfirmed = value;
        // The notification uses the name mScheduleConfirmed.
        MarkDirtyNotify("mScheduleConfirmed", mScheduleConfirmed);
      }
    }
  }

  public string ActualStartDate
  {
    get 
    { 
		  DateFormat.ApplyFormat(mActualStartDate);
      return mActualStartDate.Text; 
    }
	  set
	  {
		  if(value != mActualStartDate.Text)
		  {
			  mActualStartDate.Text = value;
			  MarkDirtyNotify("ActualStartDate", mActualStartDate);
		  }
	  }
  }
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
	[Traceability.ActionSubType((int)AuditActionSubTypes.ActualStartDateChanged)]
	public DateTime ActualStartDateTime { get { return mActualStartDate.Date; } }

  public string ActualEndDate
  {
    get 
    { 
		  DateFormat.ApplyFormat(mActualEndDate);
      return mActualEndDate.Text; 
    }
	  set
	  {
		  if(value != mActualEndDate.Text)
		  {
			  mActualEndDate.Text = value;
			  MarkDirtyNotify("ActualEndDate", mActualEndDate);
		  }
	  }
  }
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
	[Traceability.ActionSubType((int)AuditActionSubTypes.ActualEndDateChanged)]
	public DateTime ActualEndDateTime {get { return mActualEndDate.Date; }}
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public int ActualDuration
  {
    get { return mActualDuration; }
    set
    {
      if(value != mActualDuration)
      {
        mActualDuration = value;
        MarkDirtyNotify("ActualDuration", mActualDuration);
      }
    }
  }

  public int ActualDurationUnitID
  {
    get { return mActualDurationUnitID; }
    set
    {
      if(value != mActualDurationUnitID)
      {
        mActualDurationUnitID = value;
        MarkDirtyNotify("ActualDurationUnitID", mActualDurationUnitID);
      }
    }
  }

  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("ActualDurationUnitID")]
  public string ActualDurationUnitName
  {
    get { return mActualDurationUnitName; }
  }

  public string ActualDisplayDuration
  {
    get {return string.Format("{0} {1}", mActualDuration, mActualDurationUnitName);}
  }

  public string AgreedOnDate
  {
    get 
    { 
      DateFormat.ApplyFormat(mAgreedOnDate);
      return mAgreedOnDate.Text; 
    }
    set
		{
			if(value != mAgreedOnDate.Text)
			{
				mAgreedOnDate.Text = value;
				MarkDirtyNotify("AgreedOnDate", mAgreedOnDate);
			}
		}
  }

  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public DateTime AgreedOnDateTime { get { return mAgreedOnDate.Date; } }

  public bool HasBeenAgreed
  {
    // The report counts as accepted when an AgreedOnDate is present, whoever agreed.
    get { return !mAgreedOnDate.IsEmpty; }
  }
  /// <summary>
  /// Gets or sets the audit agreed by person ID.
  /// Person who agreed the audit
  /// </summary>
  public int AgreedByPersonID
  {
    get { return mAgreedByPersonID; }
    set
	{
		if(value != mAgreedByPersonID)
		{
			mAgreedByPersonID = value;
			MarkDirtyNotify("AgreedByPersonID", mAgreedByPersonID);
		}
	}
  }
  /// <summary>
  /// Gets the person who agreed the audit
  /// </summary>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("AgreedByPersonID")]
  public string AgreedByPersonName
  {
    get { return mAgreedByPersonName; }
  }
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public string TargetDate
  {
    get 
    {
		DateFormat.ApplyFormat(mTargetDate);
		return mTargetDate.Text ;
    }
    set
	{
		if(value != mTargetDate.Text)
		{
			mTargetDate.Text = value;
			MarkDirtyNotify("TargetDate", mTargetDate);
		}
	}
  }

  public DateTime TargetDateTime { get { return mTargetDate.Date; } }

  public string ClosedDate
  {
    get 
    { 
      DateFormat.ApplyFormat(mClosedDate);
      return mClosedDate.Text; 
    }
    set
	{
		if(value != mClosedDate.Text)
		{
			mClosedDate.Text = value;
			MarkDirtyNotify("ClosedDate", mClosedDate);
		}
	}
  }
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public DateTime ClosedDateTime { get { return mClosedDate.Date; } }

  /// <summary>
  /// Gets or sets the audit closed by person ID.
  /// </summary>
  public int ClosedByPersonID
  {
    get { return mClosedByPersonID; }
    set
	{
		if(value != mClosedByPersonID)
		{
			mClosedByPersonID = value;
			MarkDirtyNotify("ClosedByPersonID", mClosedByPersonID);
		}
	}
  }
  /// <summary>
  /// Gets the person who closed the audit
  /// </summary>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("ClosedByPersonID")]
  public string ClosedByPersonName
  {
    get { return mClosedByPersonName; }
  }

  public int UserDefinedField1ID
  {
    get { return mUserDefinedField1ID; }
    set
	{
		if(value != mUserDefinedField1ID)
		{
			mUserDefinedField1ID = value;
			MarkDirtyNotify("UserDefinedField1ID", mUserDefinedField1ID);
		}
	}
  }
  /// <summary>
  /// Gets the name of the Associated Audit GeneralParameter1 Object.
  /// </summary>
  /// <value>GeneralParameter1 Description.</value>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("UserDefinedField1ID")]
  public string UserDefinedField1Description
  {
    get {return mUserDefinedField1Description; }
    set { mUserDefinedField1Description = value; }
  }

  public int UserDefinedField2ID
  {
    get { return mUserDefinedField2ID; }
    set
	{
		if(value != mUserDefinedField2ID)
		{
			mUserDefinedField2ID = value;
			MarkDirtyNotify("UserDefinedField2ID", mUserDefinedField2ID);
		}
	}
  }
  /// <summary>
  /// Gets the name of the Associated Audit GeneralParameter2 Object.
  /// </summary>
  /// <value>GeneralParameter2 Description.</value>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("UserDefinedField2ID")]
  public string UserDefinedField2Description
  {
    get {return mUserDefinedField2Description; }
    set { mUserDefinedField2Description = value; }
  }

  /// <summary>
  /// Gets the audit status ID.
  /// </summary>
  public AuditStatus StatusID
  {
    get { return mStatusID; }
  }

  /// <summary>
  /// Gets the name of the Associated Audit Status Object.
  /// </summary>
  /// <value>Audit Status Name.</value>
  /// <remarks>
  /// The default Status is loaded in the stored proc this object is filled from.
  /// </remarks>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  [SystemKeyField("StatusID")]
  public string StatusName
  {
    get {return mStatusName; }
  }

  /// <summary>
  /// Starts from the numeric status and adds one when the schedule is confirmed or the status is
  /// past NotScheduled.
  /// </summary>
  public int StatusIndicator
  {
    get
    {
		int index = (int)mStatusID ; 
		if(ScheduleConfirmed || index > (int)AuditStatus.NotScheduled)
		{
			index ++ ;
		}

		return index ;
	}
  }

  /// <summary>
  /// Gets or sets the RTF formatted audit overview.
  /// </summary>
  /// <value>A string value, which cannot be longer than 2000 characters.</value>
  /// <remarks>
  /// This object belongs to the parent object.
  /// This value is validated on the client.
  /// </remarks>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public string Overview
  {
    get {return mOverview; }
    set 
    { 
        if(value != mOverview)
        {
            mOverview = value;
            MarkDirtyNotify("Overview", mOverview);
        }
    }
  }

  /// <summary>
  /// Gets the audit created by person ID.
  /// </summary>
  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public int CreatedByPersonID
  {
    get { return mCreatedByPersonID; }
  }

	/// <summary>
	/// This indicates that this audit has been removed from a recurring audit series
	/// </summary>
	public bool SplitFromSeries
	{
		get { return mSplitFromSeries ; }
		set { mSplitFromSeries = value ; }
	}

	/// <summary>
	/// Indicates whether to delete all findings attached to this audit
	/// </summary>
	public bool DeleteFindings
	{
		get { return mDeleteFindings ; }
		set { mDeleteFindings = value ; }
	}

    /// <summary>
    /// Indicates how a recurring audit should behave when missed/de-scheduled
    /// </summary>
	public SeriesBehaviour SeriesBehaviour
    {
        get
        {
            return _seriesBehaviour;
        }
        set
        {
            if (value != _seriesBehaviour)
            {
                _seriesBehaviour = value;

                MarkDirtyNotify("SeriesBehaviour", _seriesBehaviour);
            }
        }
    }
    
	/// <summary>
	/// Gets a value indicating whether the audit is recurring or not.
	/// The result is true if <seealso cref="mSeriesInfo"/> has a value.
	/// </summary>
	public bool IsRecurring
	{
		// A non-blank pattern counts as recurring for saved audits, but for a new audit only while
		// mOID is negative.
		get{ return mSeriesInfo.Trim().Length > 0 && (!IsNew || IsNew && mOID < 0);}
	}

	/// <summary>
	/// Provides information as to whether the AuditorsCollection property has been loaded or not
	/// </summary>
	public bool AuditorsCollectionLoaded
	{
		get { return mAuditorsCollection != null ; }
	}

    /// <summary>
    /// Gets the collection of auditors for an audit object.
    /// </summary>
    /// <returns>AuditorsCollection.</returns>
    [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditorsCollection AuditorsCollection
    {
	    get
	    {
		    // For an occurrence tied to a series audit, the series audit's collection is taken on
		    // every read, replacing any list held here.
		    if(mSeriesAudit != null)
		    {
				mAuditorsCollection = mSeriesAudit.AuditorsCollection ;
		    }
		    else if(mAuditorsCollection == null)
		    {
				// Loads on first read and hands the list to LazyLoadManager at the current
				// EditLevel. It then invalidates the lead auditor cache so the cache is recomputed
				// from the loaded list.
				mAuditorsCollection = AuditorsCollection.GetAuditorsCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditorsCollection, EditLevel) ;
				mLeadAuditorIsValid = false ;
		    }
		    return mAuditorsCollection ;
	    }
    }

	/// <summary>
	/// Provides info as to whether the AuditeesCollection property has been loaded or not
	/// </summary>
	public bool AuditeesCollectionLoaded
	{
		get { return mAuditeesCollection != null ; }
	}

    /// <summary>
    /// Gets the collection of auditees for an audit object.
    /// </summary>
    /// <returns>AuditeesCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditeesCollection AuditeesCollection
    {
	    get
	    {
		    if(mSeriesAudit != null)
		    {
				mAuditeesCollection = mSeriesAudit.AuditeesCollection ;
		    }
		    else if(mAuditeesCollection == null)
		    {
				// Same lazy load as AuditorsCollection, including the series audit case.
				mAuditeesCollection = AuditeesCollection.GetAuditeesCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditeesCollection, EditLevel) ;
		    }
		    return mAuditeesCollection ;
	    }
    }

	/// <summary>
	/// Provides info as to whether the AuditChecklistsCollection property has been loaded or not
	/// </summary>
	public bool AuditChecklistsCollectionLoaded
	{
		get { return mAuditChecklistsCollection != null ; }
	}
    /// <summary>
    /// Gets the collection of audit checklists for an audit object.
    /// </summary>
    /// <returns>AuditChecklistsCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditChecklistsCollection AuditChecklistsCollection
    {
		get
		{
			if(mAuditChecklistsCollection == null)
			{
				// Loaded on first read; unlike auditors and auditees, checklists are not taken
				// from the series audit.
				mAuditChecklistsCollection = AuditChecklistsCollection.GetAuditChecklistsCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditChecklistsCollection, EditLevel) ;
			}
			return mAuditChecklistsCollection ;
		}
    }

	/// <summary>
	/// Provides info as to whether the AuditScopeItemsCollection property has been loaded or not
	/// </summary>
	public bool AuditScopeItemsCollectionLoaded
	{
		get { return mAuditScopeItemsCollection != null ; }
	}

    /// <summary>
    /// Gets the collection of audit scope items for an audit object.
    /// </summary>
    /// <returns>AuditScopeItemsCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditScopeItemsCollection AuditScopeItemsCollection
    {
	    get
	    {
		    if(mAuditScopeItemsCollection == null)
		    {
				// After loading, both the main scope item and the scope item count are recomputed
				// on their next read.
				mAuditScopeItemsCollection = AuditScopeItemsCollection.GetAuditScopeItemsCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditScopeItemsCollection, EditLevel) ;
				mMainScopeItemIsValid = false ;
				mScopeItemCountIsValid = false ;
		    }
		    return mAuditScopeItemsCollection ;
	    }
    }

	/// <summary>
	/// Provides info as to whether the AuditNotesCollection property has been loaded or not
	/// </summary>
	public bool AuditNotesCollectionLoaded
	{
		get { return mAuditNotesCollection != null ; }
	}

    /// <summary>
    /// Gets the collection of notes for an audit object.
    /// </summary>
    /// <returns>AuditNotesCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditNotesCollection AuditNotesCollection
    {
	    get
	    {
		    if(mAuditNotesCollection == null)
		    {
				mAuditNotesCollection = AuditNotesCollection.GetAuditNotesCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditNotesCollection, EditLevel) ;
		    }
		    return mAuditNotesCollection ;
	    }
    }


	/// <summary>
	/// Provides info as to whether the AuditFindingsCollection property has been loaded or not
	/// </summary>
	public bool AuditFindingsCollectionLoaded
	{
		get { return mAuditFindingsCollection != null ; }
	}

	/// <summary>
	/// Gets the collection of findings for an audit object.
	/// </summary>
	/// <returns>AuditFindingsCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
	public AuditFindingsCollection AuditFindingsCollection
	{
		get
		{
			if(mAuditFindingsCollection == null)
			{
				LoadFindingsCollection() ;
			}
			return mAuditFindingsCollection ;
		}
	}

	private void LoadFindingsCollection()
	{
		// Replaces the findings list with a fresh load and invalidates the finding counts;
		// ReloadFindingsCollection uses it to discard the current list.
		mAuditFindingsCollection = AuditFindingsCollection.GetAuditFindingsCollection(this) ;
		LazyLoadManager.CompleteLazyLoad(this, mAuditFindingsCollection, EditLevel) ;
		mFindingsIsValid = false ;
	}
	public void ReloadFindingsCollection()
	{
		LoadFindingsCollection() ;
	}

    /// <summary>
    /// Gets the collection of Incidents raised from the audit.
    /// </summary>
    /// <returns>AuditIncidentFindingsCollection.</returns>
    public List<AuditIncidentFinding> AuditIncidentFindingsROCollection
    {
        get
        {
            // Built once by copying the incident findings collection, which is loaded if needed.
            if (mAuditIncidentFindingsROCollection == null)
            {
                mAuditIncidentFindingsROCollection = new List<AuditIncidentFinding>();
                foreach (AuditIncidentFinding incidentFinding in AuditIncidentFindingsCollection)
                {
                    mAuditIncidentFindingsROCollection.Add(incidentFinding);
                }
            }
            return mAuditIncidentFindingsROCollection;
        }
    }

    public List<AuditObservation> AuditObservations
    {
        get
        {
            if (mAuditObservationsCollection == null)
            {
                mAuditObservationsCollection = new List<AuditObservation>();
                // Walks the full findings collection, loading it if needed, and keeps the
                // observations cast to their concrete type.
                foreach (IFinding finding in AuditFindingsCollection)
                {
                    if (finding.AuditFindingType == AuditFindingType.Observation)
                    {
                        mAuditObservationsCollection.Add((AuditObservation)finding);
                    }
                }
            }
            return mAuditObservationsCollection;
        }
    }

    /// <summary>
    /// Provides information as the whether the AuditIncidentFindingsCollection has been loaded or not
    /// </summary>
  	public bool AuditIncidentFindingsCollectionLoaded
  	{
  		get
  		{
  			return mAuditIncidentFindingsCollection != null ;
  		}
  	}

  	/// <summary>
    /// Gets the collection of Incidents raised from the audit.
    /// </summary>
    /// <returns>AuditIncidentFindingsCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditIncidentFindingsCollection AuditIncidentFindingsCollection
    {
	    get
	    {
		    if(mAuditIncidentFindingsCollection == null)
		    {
				mAuditIncidentFindingsCollection = AuditIncidentFindingsCollection.GetAuditIncidentFindingsCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditIncidentFindingsCollection, EditLevel) ;
		    }
		    return mAuditIncidentFindingsCollection ;
	    }
    }

    public List<AuditOccurrenceIncidentFinding> AuditOccurrenceIncidentFindings
    {
        get
        {
            // Same pattern as AuditObservations, keeping occurrence incident findings.
            if (mAuditOccurrenceIncidentFindingsCollection == null)
            {
                mAuditOccurrenceIncidentFindingsCollection = new List<AuditOccurrenceIncidentFinding>();
                foreach (IFinding finding in AuditFindingsCollection)
                {
                    if (finding.AuditFindingType == AuditFindingType.OccurrenceIncident)
                    {
                        mAuditOccurrenceIncidentFindingsCollection.Add((AuditOccurrenceIncidentFinding)finding);
                    }
                }
            }
            return mAuditOccurrenceIncidentFindingsCollection;
        }
    }

	/// <summary>
	/// Provides info as to whether the AuditAttachmentsCollection property has been loaded or not
	/// </summary>
	public bool AuditAttachmentsCollectionLoaded
	{
		get { return mAuditAttachmentsCollection != null ; }
	}

    /// <summary>
    /// Gets the collection of attachments for an audit object.
    /// </summary>
    /// <returns>AuditAttachmentCollection.</returns>
	[VisibilityAttribute(VisibilityTargets.SearchCriteria)]
    public AuditAttachmentsCollection AuditAttachmentsCollection
    {
	    get
	    {
		    if(mAuditAttachmentsCollection == null)
		    {
				mAuditAttachmentsCollection = AuditAttachmentsCollection.GetAuditAttachmentsCollection(this) ;
				LazyLoadManager.CompleteLazyLoad(this, mAuditAttachmentsCollection, EditLevel) ;
		    }
		    return mAuditAttachmentsCollection ;
	    }
    }

  [VisibilityAttribute(VisibilityTargets.SearchCriteria)]
  public AuditCheckoutCollection AuditCheckoutsCollection
  {
    get
    {
      if (mAuditCheckoutCollection == null)
      {
        mAuditCheckoutCollection = AuditCheckoutCollection.GetAuditCheckoutCollection(this);
        LazyLoadManager.CompleteLazyLoad(this, mAuditCheckoutCollection, EditLevel);
      }
      return mAuditCheckoutCollection;
    }
  }

  public bool HasCheckouts
  {
	  get
	  {
		  // Uses the checkout count when the collection reports as loaded, otherwise the flag read
		  // by GetCommandUpdateLogic.
		  if (AuditCheckousCollectionLoaded)
		  {
			  return mAuditCheckoutCollection.Count > 0;
		  }
		  return mHasCheckouts;
	  }
  }

  /// <summary>
  /// Goes through the AuditCheckoutsCollection getter, which loads the collection when it is null.
  /// </summary>
  public bool AuditCheckousCollectionLoaded { get { return AuditCheckoutsCollection != null; } }

	/// <summary>
	/// Indicates whether all collections are loaded for this audit
	/// </summary>
	public bool FullyLoaded
	{
		// Checks the eight collection fields that FetchChildren nulls other than checkouts,
		// without loading any of them.
		get { return AuditorsCollectionLoaded && 
				  AuditeesCollectionLoaded &&
				  AuditChecklistsCollectionLoaded && 
				  AuditScopeItemsCollectionLoaded &&
				  AuditNotesCollectionLoaded &&
				  AuditFindingsCollectionLoaded && 
				  AuditAttachmentsCollectionLoaded && 
				  AuditIncidentFindingsCollectionLoaded ; }
	}

	/// <summary>
	/// Writes the baseline through Date fields and does not mark the object dirty or notify
	/// listeners.
	/// </summary>
	public void SetBaseLine(DateTime startDate, DateTime endDate, int duration, int durationUnitID)
	{
		// never set the text as it causes headaches with the date format
		mBaselineDuration = duration ;
		mBaselineDurationUnitID = durationUnitID ;
		mBaselineStartDate.Date = startDate ;
		mBaselineEndDate.Date = endDate ;
	}

    /// <summary>
    /// Gets the display name of the lead auditor.
    /// Calculated property - updated when collection has changed
    /// </summary>
    public string LeadAuditor
    {
	    get 
	    { 
		    // Recomputes from the auditor list only when the cache is invalid.
		    if(!mLeadAuditorIsValid)
		    {
			    CalcLeadAuditor() ;
		    }

		    return mLeadAuditor ;
	    }
    }

    /// <summary>
    /// Gets the person ID of the lead auditor
    /// calculated property - updated when collection has changed
    /// </summary>
    public int LeadAuditorPersonID
    {
	    get 
	    { 
		    if(!mLeadAuditorIsValid)
		    {
			    CalcLeadAuditor() ;
		    }

		    return mLeadAuditorPersonID ; 
	    }
    }

    private void CalcLeadAuditor()
    {
		// Resets to no lead auditor first, so an unloaded or leaderless collection gives an empty
		// name and -1.
		mLeadAuditor = string.Empty ;
		mLeadAuditorPersonID = -1 ;
	    // Uses the field rather than the property, so this does not load the auditors.
	    if(mAuditorsCollection != null)
	    {
		    Auditor leadAuditor = mAuditorsCollection.GetLeadAuditor() ;
		    if(leadAuditor != null)
		    {
			    mLeadAuditor = leadAuditor.PersonName ;
			    mLeadAuditorPersonID = leadAuditor.ID ;
		    }
	    }

	    mLeadAuditorIsValid = true ;
    }

	/// <summary>
	/// Not serialized and excluded from undo, so subscribers are not carried along when the object
	/// is serialized or restored.
	/// </summary>
	[field: NonSerialized, NotUndoable]
	public event EventHandler LeadAuditorPersonIDChanged ;

	[field: NonSerialized, NotUndoable]
	public event EventHandler MainScopeItemChanged ;

	/// <summary>
	/// Raised from OnNotification after the lead auditor cache is cleared.
	/// </summary>
	protected void OnLeadAuditorPersonIDChanged()
	{
		if(LeadAuditorPersonIDChanged != null)
		{
			LeadAuditorPersonIDChanged(this, EventArgs.Empty) ;
		}
	}

	protected void OnMainScopeItemChanged()
	{
		if(MainScopeItemChanged != null)
		{
			MainScopeItemChanged(this, EventArgs.Empty) ;
		}
	}

    /// <summary>
    /// Gets the display name (number) of the main scope item.
    /// </summary>
    public string MainScopeItem
    {
	    get 
	    { 
		    if(!mMainScopeItemIsValid)
		    {
			    CalcMainScopeItem() ;
		    }

		    return mMainScopeItem ;
	    }
    }

    public int MainScopeID
    {
	    get 
	    { 
		    if(!mMainScopeItemIsValid)
		    {
			    CalcMainScopeItem() ;
		    }

		    return mMainScopeID ;
	    }
    }

	public ScopeItemType MainScopeType
	{
		get 
		{ 
			if(!mMainScopeItemIsValid)
			{
				CalcMainScopeItem() ;
			}

		return mMainScopeType ;
		}
	}

    private void CalcMainScopeItem()
    {
	    // Uses only the field, so nothing is loaded; when no main item is found, the flag is still
	    // set and the current values stay.
	    if(mAuditScopeItemsCollection != null)
	    {
		    AuditScopeItem mainScopeItem = mAuditScopeItemsCollection.GetMainScopeItem() ;

		    if(mainScopeItem != null)
		    {
			    mMainScopeItem = mainScopeItem.Description ;
				mMainScopeID = mainScopeItem.ID;
				mMainScopeType = mainScopeItem.Type ;
		    }
	    }

	    mMainScopeItemIsValid = true ;
    }

    public int ScopeItemCount
    {
	    get 
	    { 
		    if(!mScopeItemCountIsValid)
		    {
			    // Counts through the lazy getter, loading the scope items if needed.
			    mScopeItemCount = this.AuditScopeItemsCollection.Count ;
		    }

		    return mScopeItemCount ; 
	    }

    }

    public bool CanClose
    {
	    get 
	    { 
		    // The audit can be closed when the client checks pass and it is not already closed.
		    return ClientCanCloseAcceptAudit(true)== AuditCloseAcceptStatus.CanCloseAccept && mClosedDate.IsEmpty; 
	    }
    }

    public bool CanAccept
    {
	    get 
	    { 
		    // Acceptance runs the checks without the close-only ones and needs both the acceptance
		    // and closing dates to be empty.
		    return ClientCanCloseAcceptAudit(false) == AuditCloseAcceptStatus.CanCloseAccept 
				   && mAgreedOnDate.IsEmpty
				   && mClosedDate.IsEmpty ;
	    }
    }

    public int NumberOfIncidents
    {
	    get
	    {
		    if(!mFindingsIsValid)
		    {
			    CalcFindingsCounts() ;
		    }
		    return mNumberOfIncidents ;
	    }
    }

    public int NumberOfOccurrenceIncidents
    {
        get
        {
            if (!mFindingsIsValid)
            {
                CalcFindingsCounts();
            }
            return mNumberOfOccurrenceIncidents;
        }
    }

    public int NumberOfOutstandingIncidents
    {
	    get
	    {
		    if(!mFindingsIsValid)
		    {
			    CalcFindingsCounts() ;
		    }
		    return mNumberOfOutstandingIncidents ;
	    }
    }

    public int NumberOfObservations
    {
	    get
	    {
		    if(!mFindingsIsValid)
		    {
			    CalcFindingsCounts() ;
		    }
		    return mNumberOfObservations ;
	    }
    }

    /// <summary>
    /// Returns the total number of findings which could relate to an IORC
    /// </summary>
    public int OccurrenceIncidentRelatedFindingsCount
    {
        get
        {
            // Returns the value cached by GetCommandUpdateLogic when there is one. Otherwise it
            // counts, on every read, the findings whose occurrence incident ID is above zero,
            // loading the findings if needed.
            if (mOccurrenceIncidentRelatedFindingsCountIsValid)
                return mOccurrenceIncidentRelatedFindingsCount;

            int count = 0;

            foreach (IFinding finding in AuditFindingsCollection)
            {
                if (finding.OccurrenceIncidentID > 0)
                    count++;
            }
            return count;
            
        }
    }

    public int NumberOfInitiatives
    {
	    get
	    {
		    if(!mFindingsIsValid)
		    {
			    CalcFindingsCounts() ;
		    }
		    return mNumberOfInitiatives ;
	    }
    }

    private void CalcFindingsCounts()
    {
	    // Resets all five counts, then classifies each finding. Example: one open incident, one
	    // closed occurrence incident and two observations give 2 incidents, 1 occurrence incident,
	    // 1 outstanding and 2 observations.
	    mNumberOfIncidents = mNumberOfOccurrenceIncidents = mNumberOfOutstandingIncidents = mNumberOfObservations = mNumberOfInitiatives = 0 ;
	    foreach(IFinding finding in AuditFindingsCollection)
	    {
	      switch (finding.AuditFindingType)
	      {
	        case AuditFindingType.Incident:
	            mNumberOfIncidents++;
	            // Any status other than Closed counts as outstanding.
	            if (((AuditIncidentFinding)finding).StatusID != (int)SystemIncidentStatus.Closed)
	            {
	                mNumberOfOutstandingIncidents++;
	            }
	            break;
	        case AuditFindingType.OccurrenceIncident:
	            mNumberOfIncidents++;
                // Also capture specific count for Occurrence Incidents
                mNumberOfOccurrenceIncidents++;
                if (((AuditOccurrenceIncidentFinding)finding).StatusID != (int)SystemIncidentStatus.Closed)
	            {
	                mNumberOfOutstandingIncidents++;
	            }
	            break;
	        case AuditFindingType.Observation:
	            {
	                mNumberOfObservations++;
	                break;
	            }
	        case AuditFindingType.Initiative:
	            mNumberOfInitiatives++;
                break;
	      }
	    }

	    mFindingsIsValid = true ;
    }

    /// <summary>
    /// Gets the total number of findings attached to this audit.
    /// </summary>
    public int TotalFindingsCount
    {
	    get 
	    { 
		    // Incidents already include occurrence incidents; initiatives are not counted.
		    return NumberOfIncidents + NumberOfObservations ; 
	    }
    }

    public int AuditorsCount
    {
	    get 
	    { 
		    // Without a count cached by the update-data query, this counts the collection, loading
		    // it if needed.
		    if(!mAuditorsCountIsValid)
		    {
			    mNumberOfAuditors = this.AuditorsCollection.Count ;
		    }

		    return mNumberOfAuditors ;
	    }
    }

    public int AuditeesCount
    {
	    get 
	    { 
		    if(!mAuditeesCountIsValid)
		    {
			    mNumberOfAuditees = this.AuditeesCollection.Count ;
		    }

		    return mNumberOfAuditees ;
	    }
    }

    public string TotalScoreAndPercentageDisplay
    {
      get
      {
        // Example: an actual score of 7 out of 10 available gives "7/10 (70%)"; with no available
        // score, only the actual total is shown.
        if(AllChecklistsAreNA)
        {
          return "N/A";
        }

        if (AvailableScore > 0)
        {
          return string.Format("{0} ({1})", TotalScoreDisplay, PercentageScoreDisplay);
        }
        return TotalScoreDisplay;
      }
    }

	public string TotalScoreDisplay
	{
		get 
		{
		    // Reads the field directly, whereas TotalScoreAndPercentageDisplay recalculates the
		    // value when checklists are loaded.
		    if(mAllChecklistsAreNA)
		    {
		        return "N/A";
		    }
            int available = AvailableScore;
		    if(available > 0)
		    {
		        return string.Format("{0}/{1}", ActualScore, available);
		    }
		    return ActualScore.ToString();
		}
	}

	public string PercentageScoreDisplay
    {
		get 
        {
            if (mAllChecklistsAreNA)
            {
                return "N/A";
            }
            if (AvailableScore > 0)
            {
                return string.Format("{0}%", ScorePercentage);
            }
            return "N/A";
		}
    }

  private int ActualScore
  {
    get
    {
      // Recalculates from the loaded checklists; otherwise returns the value from the update-data
      // query.
      if (AuditChecklistsCollectionLoaded)
        CalcActualScore();
      return mActualScore;
    }
  }

    private void CalcActualScore()
        {
          IEnumerable<AuditChecklist> allChecklists = AuditChecklistsCollection.Cast<AuditChecklist>();
          // When some checklist's AllAvailableScore is positive, only checklists whose
          // AvailableScore is positive are summed, and negative actual scores count as 0. Example:
          // A (available 10, actual 7) and B (available 0, actual 3) give 7 in that case,
          // otherwise 10.
          bool availableScoresUsed = allChecklists.Any(c => c.AllAvailableScore > 0);
          mActualScore = 
            allChecklists.Where(c => c.AvailableScore > 0 || !availableScoresUsed).Select(c => c.ActualScore >= 0? c.ActualScore : 0).Sum();
        }

    private int AvailableScore
    {
        get
        {
            if (AuditChecklistsCollectionLoaded)
                CalcAvailableScore();
            return mAvailableScore;
        }
    }
  
    private bool AllChecklistsAreNA
    {
        get
        {
            if(AuditChecklistsCollectionLoaded) CalculateNAStatus();
            return mAllChecklistsAreNA;
        }
    }
    
    private void CalculateNAStatus()
        {
          // Gathers every question of every checklist. All returns true for an empty set, so an
          // audit whose checklists have no questions counts as N/A.
          var allQuestions = new List<AuditChecklistQuestion>();
          foreach (AuditChecklist checklist in AuditChecklistsCollection)
            foreach (AuditChecklistQuestion question in checklist.AuditChecklistQuestionsCollection)
              allQuestions.Add(question);

          // Category rows are ignored, so only answerable questions decide.
          mAllChecklistsAreNA = allQuestions
            .All(p => p.NotApplicable || p.IsCategory);
        }

    private void CalcAvailableScore()
    {
      mAvailableScore = AuditChecklistsCollection.Cast<AuditChecklist>().Sum(checklist => checklist.AvailableScore);
    }

    private int ScorePercentage
    {
      get
      {
        int percentage = 0;
        if (AvailableScore > 0)
        {
          // Float division truncated to int: a score of 7 out of 9 gives 77, not 78.
          percentage = (int)(((float)ActualScore / (float)AvailableScore) * 100);
        }
        return percentage;
      }
    }

    public bool IsScoreARunningTotal
    {
      get
      {
        if (AuditChecklistsCollectionLoaded)
          GetIsScoreARunningTotal();
        return mIsScoreARunningTotal;
      }
    }

    private void GetIsScoreARunningTotal()
        {
          var checklists = AuditChecklistsCollection.Cast<AuditChecklist>();
            // True if any checklist keeps a running total.
            mIsScoreARunningTotal = checklists.Any(c => c.IsScoreARunningTotal);
        }
#endregion

    public void ResetID()
    {
	    // Keeps drawing from Session2.NewID until it returns something other than -1, the value
	    // this class uses for no ID.
	    int newID = Session2.NewID ;
	    while(newID == -1)
	    {
		    newID = Session2.NewID ;
	    }
	    SetID(newID) ;
    }

	internal void AssignSeriesAudit(Audit seriesAudit)
	{
		// Non-recurring audits ignore the call, so their collections remain their own.
		if(IsRecurring)
		{
			mSeriesAudit = seriesAudit ;
		}
	}

	public void UpdateFromAudit(Audit updatedAudit)
	{
		// An audit with a different ID is ignored.
		if(updatedAudit.ID != ID)
		{
			return ;
		}

		// Remembers the dirty state so the notification below does not leave a clean object marked
		// dirty.
		bool previouslyDirty = IsDirty ;

		mStatusID = updatedAudit.StatusID ;
		mFindingsCompleteDate.Text = updatedAudit.FindingsCompleteDate;
		VersionString = updatedAudit.VersionString ;

		if(mAuditFindingsCollection != null && updatedAudit.AuditFindingsCollectionLoaded )
		{
			// Merges only when both sides have findings loaded.
			mAuditFindingsCollection.UpdateFromFindings(updatedAudit.AuditFindingsCollection) ;
		}

		// Empty names notify listeners of a general change; MarkOld then clears the dirty mark if
		// the object was clean before.
		MarkDirtyNotify("", "") ;
		if(!previouslyDirty)
		{
			MarkOld() ;
		}

	}

	/// <summary>
	/// Allow additional dates to be added to audits for row by row clone actions
	/// </summary>
	public void AddOccurrenceDate(DateTime occurrenceDate)
	{
		if(mOtherOccurrenceDates == null)
		{
			mOtherOccurrenceDates = new ArrayList() ;
		}

		mOtherOccurrenceDates.Add(occurrenceDate) ;
	}

	internal DateTime VirtualDate
	{
		get { return mVirtualDate ; }
		set { mVirtualDate = value ; }
	}

	internal void AddIncidentUpdatedObject(int mID)
	{
		// Records an incident in the update list so callers can tell which incidents the save
		// changed.
		UpdatedObject updatedObj = new UpdatedObject() ;
		updatedObj.TypeName = "Incident" ;
		updatedObj.ID = mID ;

		UpdatedList.Add(updatedObj) ;
	}

	internal void SetCollectionConcurrencyRule(bool auditors)
	{
		// Adds a broken concurrency rule whose message names either the auditors or the scope,
		// depending on the flag.
		BrokenRules.Assert("ConcurrencyError",
			auditors? string.Format("The auditors for audit {0} have changed", FriendlyName):string.Format("The scope of audit {0} has changed", FriendlyName),
			"CollectionConcurrency", true) ;
	}

    /// <summary>
    /// Gets the status of the audit at a particular month index.
    /// </summary>
    /// <param name="monthIndex">The month to calculate, relative to the start date.</param>
    /// <returns>The audit status in the specified month.</returns>
    public int GetAuditStatusInMonth(DateTime startDate, int monthIndex)
	{
		// Index 0 is the month before the window, 1 to 12 are the window months starting at
		// startDate's month, and 13 is the month after; any other index gives -1.
		if((monthIndex < 0) || monthIndex > 13)
		{
			return -1 ;
		}

		switch(monthIndex)
		{
			case 0:
				// Returns BeforeIndex only when CheckStatusOutsideWindow reports activity outside
				// the window's first day.
				if(!CheckStatusOutsideWindow(startDate.Year, startDate.Month, true))
				{
					return -1 ;
				}
				return Audit.BeforeIndex ;
			case 13:
				// Last month of the window: startDate's month plus 11, wrapped into the next year.
				// Example: start month 5 gives 16, which becomes month 4 of the next year.
				int month = startDate.Month + 11 ;
				int year = startDate.Year ;
				if(month > 12)
				{
					month %= 12 ;
					year ++ ;
				}
				if(!CheckStatusOutsideWindow(year, month, false))
				{
					return -1 ;
				}

				return Audit.AfterIndex ;
			default:
				return GetAuditStatusInMonth(startDate.Year, startDate.Month, monthIndex) ;
		}
	}

	private bool CheckStatusOutsideWindow(int year, int month, bool before)
	{
		if(before)
		{
			DateTime effectiveDate = new DateTime(year, month, 1) ;
			// Returns true when any set date falls before the first day of the month. A failed
			// check drops to the final return true; if all pass, only a closing date before that
			// day gives true.
			if(effectiveDate.CompareTo(ScheduledStart) <= 0)
			{
		  	if(mActualStartDate.IsEmpty || effectiveDate.CompareTo(ActualStart) <= 0)
				{
					if(mAgreedOnDate.IsEmpty || effectiveDate.CompareTo(AgreedOn) <= 0)
					{
						if(mFindingsCompleteDate.IsEmpty || effectiveDate.CompareTo(FindingsCompleteDateTime) <= 0)
						{
							return !mClosedDate.IsEmpty && effectiveDate.CompareTo(Closed) > 0 ;
						}
					}
				}
			}
		}
		else
		{
			// The after case mirrors this, using the last day of the month and dates after it.
			DateTime effectiveDate = new DateTime(year, month, DateTime.DaysInMonth(year, month)) ;
			if(effectiveDate.CompareTo(ScheduledStart) >= 0)
			{
		  	if(mActualStartDate.IsEmpty || effectiveDate.CompareTo(ActualStart) >= 0)
				{
					if(mAgreedOnDate.IsEmpty || effectiveDate.CompareTo(AgreedOn) >= 0)
					{
						if(mFindingsCompleteDate.IsEmpty || effectiveDate.CompareTo(FindingsCompleteDateTime) >= 0)
						{
							return !mClosedDate.IsEmpty && effectiveDate.CompareTo(Closed) < 0 ;
						}
					}
				}
			}
		}

		return true ;
	}

  /// <summary>
  /// Shifts the month by monthIndex-1 and wraps past December. Example: month 11 with index 4 gives
  /// 14, which becomes month 2 of the next year.
  /// </summary>
  private int GetAuditStatusInMonth(int year, int month, int monthIndex)
	{
		// Adjust the month to the month being selected
		month = month + (monthIndex-1);
		if(month > 12)
		{
				year ++ ;
				month %= 12 ;
		}

		int retval = 0 ;
		// Checks dates in priority order (closed, findings completed, report accepted, performed,
		// scheduled); the first one that falls in the month decides.
		if(!mClosedDate.IsEmpty && Closed.Month == month && Closed.Year == year)
		{
			retval = (int)AuditStatus.Closed ;
		}
		if(retval == 0)
		{
			if(mFindingsCompleteDate.IsEmpty == false && FindingsCompleteDateTime.Month == month && FindingsCompleteDateTime.Year == year)
			{
				retval = (int)AuditStatus.FindingsCompleted;
			}
		}
		if(retval == 0)
		{
			if(mAgreedOnDate.IsEmpty == false && AgreedOn.Month == month && AgreedOn.Year == year)
			{
				retval = (int)AuditStatus.ReportAccepted ;
			}
		}
		if(retval == 0)
		{
			if(mActualStartDate.IsEmpty == false && ActualStart.Month == month && ActualStart.Year == year)
			{
				retval = (int)AuditStatus.Performed ;
			}
		}
		if(retval == 0)
		{
			if(mScheduledStartDate.IsEmpty == false && ScheduledStart.Month == month && ScheduledStart.Year == year)
			{
				// A scheduled month gives ScheduledConfirmed or NotScheduled, depending on
				// confirmation.
				retval = ScheduleConfirmed ? (int)AuditStatus.ScheduledConfirmed : (int)AuditStatus.NotScheduled ;
			}
		}

		// 0 based where possible
		retval-- ;
		return retval ;
	}

    /// <summary>
    /// Indicates whether the audit checklists associated with this audit have questions which require pre defined answers to be set.
    /// As a result the score for the entire audit may not be a running total.
    /// </summary>
    public bool ContainsPredefinedResponseQuestions 
    {
        get
        {
            // False when checklists are not loaded, since only the field is checked.
            return mAuditChecklistsCollection != null && mAuditChecklistsCollection.ContainsPredefinedResponseQuestions;
        }
    }

    internal bool FindingExistsRaisedFromQuestion(int questionID, AuditFindingType type)
    {
        // These helpers load the findings if needed and leave the question lookup to the
        // collection.
        return AuditFindingsCollection.FindingRaisedFromQuestionExists(questionID, type);
    }

    internal bool FindingExistsRaisedFromQuestion(int questionID)
    {
        return AuditFindingsCollection.FindingRaisedFromQuestionExists(questionID);
    }

    internal bool FindingExistsRaisedFromAnyQuestion()
    {
        return AuditFindingsCollection.FindingRaisedFromAnyQuestionExists();
    }

    internal bool FindingExistsRaisedFromQuestion(List<int> questionsIds, Func<IFinding, bool> findingFilter)
    {
        return AuditFindingsCollection.FindingRaisedFromQuestionExists(questionsIds, findingFilter);
    }

	public void RemoveFromSeries()
	{
		// Non-recurring audits have no pattern to change.
		if(mSeriesInfo.Trim().Length == 0)
		{
			return ;
		}

    // Parses the pattern, adds the occurrence dates as exclusions at midnight without duplicates,
    // and writes the pattern back as text.
    RecurrencePattern pattern = RecurrencePattern.FromiCalendar(mSeriesInfo) ;
    mVirtualDate = mVirtualDate.Add(-mVirtualDate.TimeOfDay) ; // Remove time before adding to series
		if(!pattern.ExDates.Contains(mVirtualDate))
		{
			pattern.ExDates.Add(mVirtualDate) ;
		}

		if(mOtherOccurrenceDates != null)
		{
			foreach(DateTime date in mOtherOccurrenceDates)
			{
        DateTime newDate = date.Add(-date.TimeOfDay); // Remove time before adding to series

        if (!pattern.ExDates.Contains(newDate))
        {
          pattern.ExDates.Add(newDate);
        }
			}
			// Cleared so the same dates are not excluded again.
			mOtherOccurrenceDates = null ;
		}

    mSeriesInfo = pattern.ToiCalendar() ;
	}

	private void CheckSeriesForDateExcluded(AdoHelper helper, IDbTransaction trans)
	{
		// Reads the series row's pattern as saved, inside the save transaction, so exclusions
		// saved since this object was loaded are seen.
		string existingSeriesInfo = helper.ExecuteScalar(trans, "SelectSeriesInfoByPK", mOID) as string ;

		RecurrencePattern pattern = RecurrencePattern.FromiCalendar(existingSeriesInfo) ;
		foreach(DateTime date in pattern.ExDates)
		{
			// Needs an exact match with the virtual date, so the time parts must agree;
			// RemoveFromSeries strips the time before adding.
			if(date.Equals(mVirtualDate))
			{
				BrokenRules.Assert("SeriesAuditRemoved", "This audit has already been removed from the Series and added as a new Audit", "ObjectConcurrency", true);
				return ;
			}
		}
	}

    private bool DoesNumberExist()
    {
	    // Counts audits with the same number and a different ID; any match means the number is
	    // taken.
	    Condition and = new Conjunction(
		    new SimpleCondition(AttributeText.Audit.Number, Operator.EqualTo, mNumber),
		    new SimpleCondition(AttributeText.Audit.ID, Operator.DoesNotEqualTo, ID));
	    RecordsCount tmp = RecordsCount.GetRecordsCount(and, AttributeText.EntityTypeNames.Audit);
	    return tmp.Count > 0;
    }

	private void CopyFromExisting(Audit existing)
	{
		// Only the title, category and four child collections are copied. Dates, people and status
		// keep the constructor defaults, except the scheduled start, which becomes today.
		mTitle = existing.Title ;
		mTitleSource = existing.TitleSource ;
		mAuditCategoryID = existing.AuditCategoryID ;
		mAuditCategoryDescription = existing.AuditCategoryDescription ;
        mRaiseAsOccIncident = existing.RaiseAsOccIncident;
		mAuditorsCollection.Add(existing.AuditorsCollection) ;
		mAuditeesCollection.Add(existing.AuditeesCollection) ;
		mAuditScopeItemsCollection.Add(existing.AuditScopeItemsCollection) ;
		mAuditChecklistsCollection.Add(existing.AuditChecklistsCollection) ;
		mScheduledStartDate.Date = DateTime.Today ;
	}

	private AuditCloseAcceptStatus ClientCanCloseAcceptAudit(bool close)
	{
    // Checks in order: no schedule, no actual start or end, then, for closing only, an unaccepted
    // report with a named acceptor and open incidents; the first failure is returned.
    if(mScheduledStartDate.IsEmpty)
	    {
        return AuditCloseAcceptStatus.NoSchedule;
    }

    if(mActualStartDate.IsEmpty || mActualEndDate.IsEmpty)
    {
			return AuditCloseAcceptStatus.NoPerformed;
    }

    // A report counts as unaccepted only when someone is named to accept it.
    if(close && mAgreedByPersonID != -1 && mAgreedOnDate.IsEmpty)
    {
        return AuditCloseAcceptStatus.ReportNotAccepted;
    }

    // Reading NumberOfOutstandingIncidents may load the findings.
    if(close && NumberOfOutstandingIncidents > 0)
    {
			return AuditCloseAcceptStatus.FindingsNotClosed;
    }

    return AuditCloseAcceptStatus.CanCloseAccept;
  }

  private bool CanCloseAuditServerCheck()
  {
	//Check to ensure that there are no open a related incidents
	Conjunction where = new Conjunction(
		new SimpleCondition(AttributeText.Incident.AuditID, Operator.EqualTo, this.ID), 
		new SimpleCondition(AttributeText.Incident.ClosedDate, Operator.IsNull));
		
	// Server-side check that counts this audit's incidents with no closed date in the database.
	RecordsCount records = RecordsCount.GetRecordsCount(where, AttributeText.EntityTypeNames.Incident);
	return (records.Count == 0);
  }

	private void CalculateStatus()
	{
		// Starts at NotScheduled and takes the first status that applies, in the order Closed,
		// FindingsCompleted, ReportAccepted, Performed, ScheduledConfirmed.
		AuditStatus _status =  AuditStatus.NotScheduled ;

		if(! mClosedDate.IsEmpty)
		{
			_status = AuditStatus.Closed ;
		}
		
		if(_status == AuditStatus.NotScheduled)
        {
		  // Findings count as completed either by date or when the findings collection says so;
		  // the field is used directly.
		  if (!mFindingsCompleteDate.IsEmpty || mAuditFindingsCollection.FindingsAreComplete)
          {
			    _status = AuditStatus.FindingsCompleted ;
		    }
		}

		if(_status == AuditStatus.NotScheduled && HasBeenAgreed)
		{
			_status = AuditStatus.ReportAccepted ;
		}
		
		if(_status == AuditStatus.NotScheduled &&  ! mActualStartDate.IsEmpty)
		{
			_status = AuditStatus.Performed ;
		}

		if(_status == AuditStatus.NotScheduled && ScheduleConfirmed)
		{
			_status = AuditStatus.ScheduledConfirmed ;
		}

		// Only a change marks the object dirty.
		if(mStatusID != _status)
		{
			mStatusID = _status ;
			MarkDirty() ;
		}
	}

	private void GenerateNumber()
	{
		// If category is known, try to perform the sequence retrieval
		//
		if( mAuditCategoryID != -1 )
		{
		  // Runs on its own connection, not in the save transaction.
		  using (IDbConnection connection = CreateConnection())
		  {
		    IDbTransaction transaction = null;
		    connection.Open();
		    try
		    {
          AdoHelper helper = AdoHelper.CreateHelper(Provider);
          // When numbering is disabled, the number is left as it is.
          bool auditNumberingEnabled = (bool)helper.ExecuteScalar(connection, AttributeText.StoredProcNames.IsAuditNumberingEnabled);
		      if(auditNumberingEnabled)
		      {
			      // RepeatableRead holds what is read until commit while the category's sequence
			      // is read and the updated number is taken.
			      transaction = connection.BeginTransaction(IsolationLevel.RepeatableRead);
			      int auditNumberDefinitionID;
		        using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(transaction,
		            AttributeText.StoredProcNames.SelectAuditCategoryAuditNumberSequence,
		            mAuditCategoryID)))
		        {
		          auditNumberDefinitionID = -1;
		          try
		          {
		            if (dr.Read())
			                  {
		              auditNumberDefinitionID = dr.GetInt32("AuditNumberDefinitionID");
			                  }

		          }
		          finally
		          {
		            {
		              dr.Close();
		            }
		          }
		        }
		        // A category with no sequence row falls back to definition 1.
		        if (auditNumberDefinitionID == -1)
		        {
		          auditNumberDefinitionID = 1;
		        }
		        using (SafeDataReader reader =
                new SafeDataReader(helper.ExecuteReader(transaction,
                AttributeText.StoredProcNames.SelectUpdatedAuditNumberSequenceByPK,
                auditNumberDefinitionID)))
			      {
			        try
			        {
			            if (reader.Read())
			            {
			                string prefix = reader.GetString("Prefix");
			                int number = reader.GetInt32("Number");
			                // The prefix and number are concatenated; for example, prefix P and 42
			                // give P42.
			                mNumber = prefix + number.ToString();
			            }
			        }
			        finally
			        {
			          {
			            reader.Close();
			          }
			        }
			      }
			      transaction.Commit();
		      }

		    }
		    catch (Exception)
		    {
		      // Errors are rolled back and not rethrown.
		      transaction.Rollback();
		    }
		    finally
		    {
		      connection.Close();
		    }
		  }
		}
	}

    private string GetNumberingSequencePrefix()
    {
        // Returns the category's numbering prefix, or empty when there is no category, numbering
        // is off, or no sequence row exists.
        if (mAuditCategoryID == -1)
        {
            return string.Empty;
        }

        using (IDbConnection connection = CreateConnection())
        {
            connection.Open();
            try
            {
                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                bool auditNumberingEnabled = (bool)helper.ExecuteScalar(connection, AttributeText.StoredProcNames.IsAuditNumberingEnabled);
                if (auditNumberingEnabled)
                {
                    int auditNumberDefinitionID;
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(connection,
                        AttributeText.StoredProcNames.SelectAuditCategoryAuditNumberSequence,
                        mAuditCategoryID)))
                    {
                        auditNumberDefinitionID = -1;
                        try
                        {
                            if (dr.Read())
                            {
                                auditNumberDefinitionID = dr.GetInt32("AuditNumberDefinitionID");
                            }

                        }
                        finally
                        {
                          {
                            dr.Close();
                          }
                        }
                    }
                    if (auditNumberDefinitionID == -1)
                    {
                        return string.Empty;
                    }
                
                    // The ID is passed as a parameter to a fixed text query.
                    IDataParameter[] parameters = new IDataParameter[] {ConnectionFactory.GetParameter(ParameterNames.ID, auditNumberDefinitionID, -1, ClientTypes.Sql)};
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(connection, CommandType.Text,
                        "SELECT Prefix FROM AuditNumberDefinition WHERE ID = @ID",
                        parameters)))
                        try
                        {
                            if (dr.Read())
                            {
                                return dr.GetString("Prefix");
                            }
                        }
                        finally
                        {
                          {
                            dr.Close();
                          }
                        }
                }
            }
            finally
            {
                connection.Close();
            }

        }

        return string.Empty;
    }

#region Factory Methods

    public static Audit NewAudit()
    {
      // New audits take their ID from Session2.NewID.
      return new Audit(Session2.NewID) ;
    }

		public static Audit NewAudit(Audit existingAudit)
		{
			return new Audit(existingAudit) ;
		}

    public static Audit GetAudit(int ID)
    {
      // Loads through Session2 with a DefaultCriteria for Audit.
      return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(Audit))) as Audit ;
    }

		internal static Audit GetAudit(SafeDataReader reader)
		{
			// Position-based fetch: children stay unloaded, and summary values come from
			// GetCommandUpdateLogic.
			Audit retVal = new Audit() ;
			retVal.Fetch(reader, false);
			return retVal ;
		}

#endregion

    protected override void OnNotification(EventBase evt)
    {
	    // Only the SimpleEvent names listed below are handled; other names are ignored.
	    SimpleEvent se = evt as SimpleEvent ;
	    switch(se.Name)
	    {
		    case "LeadAuditorInvalid":
			    mLeadAuditorIsValid = false ;
			    OnLeadAuditorPersonIDChanged() ;
			    break;
		    case "MainScopeItemInvalid":
			    mMainScopeItemIsValid = false ;
			    OnMainScopeItemChanged() ;
			    break ;
		    case "ScopeItemCountInvalid":
			    mScopeItemCountIsValid = false ;
			    break ;

		    case "FindingsCountInvalid":
			    mFindingsIsValid = false ;
			    // A positive event value also forwards EndUpdate to this object's listeners.
			    if((int) se.Value > 0)
			    {
				    NotifyEvent("EndUpdate", this) ;
			    }
			    break ;
	    }
    }

#region Data Access

    protected override void DataPortal_Fetch(object criteria)
    {
      DefaultCriteria crit = (DefaultCriteria)criteria;
      // Loads by the criteria's ID.
      Fetch(crit.mID);
    }

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// Name-based reads also load the children; position-based reads follow a fixed column
			// order and leave the children unloaded.
			if(textBased)
			{
				SetID(reader.GetInt32("ID")) ;
				mAuditCategoryID = reader.GetInt32("AuditCategoryID") ;
				mAuditCategoryDescription = reader.GetString("AuditCategoryDescription") ;
				mNumber = reader.GetString("Number");
				mTitle = reader.GetString("Title");
				mBaselineStartDate = reader.GetSmartDate("BaselineStartDate", mBaselineStartDate.EmptyIsMin);
				mBaselineEndDate = reader.GetSmartDate("BaselineEndDate", mBaselineEndDate.EmptyIsMin);
				mBaselineDuration = reader.GetInt32("BaselineDuration");
				mBaselineDurationUnitID = reader.GetInt32("BaselineDurationUnitID");
				mBaselineDurationUnitName = reader.GetString("BaselineDurationUnitName");
				// Confirmation is derived from whether a baseline start exists; it is set again
				// after both branches.
				mScheduleConfirmed = !mBaselineStartDate.IsEmpty ;
				mScheduledStartDate = reader.GetSmartDate("ScheduledStartDate", mScheduledStartDate.EmptyIsMin);
				mScheduledEndDate = reader.GetSmartDate("ScheduledEndDate", mScheduledEndDate.EmptyIsMin);
				mScheduledDuration = reader.GetInt32("ScheduledDuration");
				mScheduledDurationUnitID = reader.GetInt32("ScheduledDurationUnitID");
				mScheduledDurationUnitName = reader.GetString("ScheduledDurationUnitName");
				mActualStartDate = reader.GetSmartDate("ActualStartDate", mActualStartDate.EmptyIsMin);
				mActualEndDate = reader.GetSmartDate("ActualEndDate", mActualEndDate.EmptyIsMin);
				mActualDuration = reader.GetInt32("ActualDuration");
				mActualDurationUnitID = reader.GetInt32("ActualDurationUnitID");
				mActualDurationUnitName = reader.GetString("ActualDurationUnitName");
				mAgreedOnDate = reader.GetSmartDate("AgreedOnDate", mAgreedOnDate.EmptyIsMin);
				mAgreedByPersonID = reader.GetInt32("AgreedByPersonID");
				mAgreedByPersonName = reader.GetString("AgreedByPersonName");
				mClosedDate = reader.GetSmartDate("ClosedDate", mClosedDate.EmptyIsMin);
                mFindingsCompleteDate = reader.GetSmartDate("FindingsCompleteDate", mFindingsCompleteDate.EmptyIsMin);
                mClosedByPersonID = reader.GetInt32("ClosedByPersonID");
				mClosedByPersonName = reader.GetString("ClosedByPersonName");
				mUserDefinedField1ID = reader.GetInt32("UserDefinedField1ID");
				mUserDefinedField1Description = reader.GetString("UserDefinedField1Description");
				mUserDefinedField2ID = reader.GetInt32("UserDefinedField2ID");
				mUserDefinedField2Description = reader.GetString("UserDefinedField2Description");
				mStatusID = (AuditStatus)reader.GetInt32("StatusID");
				mStatusName = reader.GetString("StatusName");
				mOverview = reader.GetString("Overview");
				mSeriesInfo = reader.GetString("SeriesInfo") ;
				mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
				mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				mSignatureCount = reader.GetInt32("SignatureCount");
				// Copies the 8-byte row version into VersionString.
				reader.GetBytes("Version", 0, VersionString, 0, 8);
				mTitleSource = reader.GetString("TitleSource") ;
				_seriesBehaviour = (SeriesBehaviour)reader.GetInt32("SeriesBehaviour");
			}
			else
			{
				// Position branch: the findings complete date sits at 23, before the closed date
				// at 24, unlike the order of the name branch.
				SetID(reader.GetInt32(0));
				mAuditCategoryID = reader.GetInt32(1) ;
				mAuditCategoryDescription = reader.GetString(2) ;
				mNumber = reader.GetString(3);
				mTitle = reader.GetString(4);
				mBaselineStartDate = reader.GetSmartDate(5, mBaselineStartDate.EmptyIsMin);
				mBaselineEndDate = reader.GetSmartDate(6, mBaselineEndDate.EmptyIsMin);
				mBaselineDuration = reader.GetInt32(7);
				mBaselineDurationUnitID = reader.GetInt32(8);
				mBaselineDurationUnitName = reader.GetString(9);
				mScheduledStartDate = reader.GetSmartDate(10, mScheduledStartDate.EmptyIsMin);
				mScheduledEndDate = reader.GetSmartDate(11, mScheduledEndDate.EmptyIsMin);
				mScheduledDuration = reader.GetInt32(12);
				mScheduledDurationUnitID = reader.GetInt32(13);
				mScheduledDurationUnitName = reader.GetString(14);
				mScheduleConfirmed = !mBaselineStartDate.IsEmpty ;
				mActualStartDate = reader.GetSmartDate(15, mActualStartDate.EmptyIsMin);
				mActualEndDate = reader.GetSmartDate(16, mActualEndDate.EmptyIsMin);
				mActualDuration = reader.GetInt32(17);
				mActualDurationUnitID = reader.GetInt32(18);
				mActualDurationUnitName = reader.GetString(19);
				mAgreedOnDate = reader.GetSmartDate(20, mAgreedOnDate.EmptyIsMin);
				mAgreedByPersonID = reader.GetInt32(21);
				mAgreedByPersonName = reader.GetString(22);
                mFindingsCompleteDate = reader.GetSmartDate(23, mFindingsCompleteDate.EmptyIsMin);
                mClosedDate = reader.GetSmartDate(24, mClosedDate.EmptyIsMin);
				mClosedByPersonID = reader.GetInt32(25);
				mClosedByPersonName = reader.GetString(26);
				mUserDefinedField1ID = reader.GetInt32(27);
				mUserDefinedField1Description = reader.GetString(28);
				mUserDefinedField2ID = reader.GetInt32(29);
				mUserDefinedField2Description = reader.GetString(30);
				mStatusID = (AuditStatus)reader.GetInt32(31);
				mStatusName = reader.GetString(32);
				mOverview = reader.GetString(33);
				mSeriesInfo = reader.GetString(34) ;
				mTargetDate = reader.GetSmartDate(35, mTargetDate.EmptyIsMin);
				mCreatedByPersonID = reader.GetInt32(36);
				reader.GetBytes(37, 0, VersionString, 0, 8);
				mTitleSource = reader.GetString(38) ;
				_seriesBehaviour = (SeriesBehaviour)reader.GetInt32(39);
			}

			mScheduleConfirmed = !mBaselineStartDate.IsEmpty ;
			mDeleteFindings = false ;

			// Children are loaded or reset before MarkOld and ApplySecurity.
			FetchChildren(textBased) ;

			MarkOld();
			
			// ApplySecurity sets mCanView and reloads auditees and auditors, so those two
			// collections are loaded even after a position-based fetch.
			ApplySecurity() ;

			// Position-based reads that the user may view fill counts, lead auditor, scope and
			// scores from the update-data query.
			if(!textBased && mCanView)
			{
				GetCommandUpdateLogic() ;
			}
			// mOID keeps the loaded ID for series handling.
			mOID = ID ;
		}

	private void FetchChildren(bool loadChildren)
    {
	    // True loads all nine children now; false sets them to null for lazy loading.
	    if(loadChildren)
	    {
		    mAuditAttachmentsCollection = AuditAttachmentsCollection.GetAuditAttachmentsCollection(this);
		    mAuditorsCollection = AuditorsCollection.GetAuditorsCollection(this) ;
		    mAuditeesCollection = AuditeesCollection.GetAuditeesCollection(this) ;
		    mAuditChecklistsCollection = AuditChecklistsCollection.GetAuditChecklistsCollection(this) ;

		    mAuditScopeItemsCollection = AuditScopeItemsCollection.GetAuditScopeItemsCollection(this) ;
		    mAuditNotesCollection = AuditNotesCollection.GetAuditNotesCollection(this) ;
		    mAuditFindingsCollection = AuditFindingsCollection.GetAuditFindingsCollection(this) ;
		    mAuditIncidentFindingsCollection = AuditIncidentFindingsCollection.GetAuditIncidentFindingsCollection(this) ;
		    mAuditCheckoutCollection = AuditCheckoutCollection.GetAuditCheckoutCollection(this) ;
	    }
	    else
	    {
		    mAuditAttachmentsCollection = null ;
		    mAuditorsCollection = null ;
		    mAuditeesCollection = null ;
		    mAuditChecklistsCollection = null ;
		    mAuditScopeItemsCollection = null ;
		    mAuditNotesCollection = null ;
		    mAuditFindingsCollection = null ;
		    mAuditIncidentFindingsCollection = null ;
		    mAuditCheckoutCollection = null ;
	    }

			RegisterToObjects() ;

		CheckOfflineStatus();
	  }


  /// <summary>
  /// Reads one stored procedure's result sets in a fixed order: incidents, occurrence incidents,
  /// outstanding, observations, auditors, lead auditor, auditees, scope count, main scope,
  /// occurrence-related findings, checkouts, actual score, available score, running total and N/A.
  /// Each NextResult moves to the next set, so this order must match the procedure's.
  /// </summary>
  private void GetCommandUpdateLogic()
  {
    using (IDbConnection connection = CreateConnection())
    {
      connection.Open();
      try
      {
        AdoHelper helper = AdoHelper.CreateHelper(Provider);
        using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, AttributeText.StoredProcNames.SelectAuditUpdateData, ID)))
        {
          try
          {
            if (reader.Read())
            {
              // incident count
              mNumberOfIncidents = reader.GetInt32(0);
            }
            reader.NextResult();

            if (reader.Read())
            {
              // OccurrenceIncident count
              mNumberOfOccurrenceIncidents = reader.GetInt32(0);
            }
            // add the occurrence incidents to the total count
            mNumberOfIncidents += mNumberOfOccurrenceIncidents;

            reader.NextResult();

            if (reader.Read())
            {
              // incident outstanding count
              mNumberOfOutstandingIncidents = reader.GetInt32(0);
            }
            reader.NextResult();

            if (reader.Read())
            {
              // observation count
              mNumberOfObservations = reader.GetInt32(0);
            }
            mFindingsIsValid = true;
            reader.NextResult();

            if (reader.Read())
            {
              mNumberOfAuditors = reader.GetInt32(0);
              // The auditor count flag is set only when a row came back, whereas the lead auditor
              // flag below is set either way.
              mAuditorsCountIsValid = true;
            }
            reader.NextResult();

            if (reader.Read())
            {
              mLeadAuditorPersonID = reader.GetInt32(0);
              mLeadAuditor = reader.GetString(1);
            }
            mLeadAuditorIsValid = true;
            reader.NextResult();

            if (reader.Read())
            {
              mNumberOfAuditees = reader.GetInt32(0);
              mAuditeesCountIsValid = true;
            }
            reader.NextResult();

            if (reader.Read())
            {
              mScopeItemCount = reader.GetInt32(0);
            }
            mScopeItemCountIsValid = true;
            reader.NextResult();

            if (reader.Read())
            {
              mMainScopeID = reader.GetInt32(0);
              mMainScopeType = (ScopeItemType)reader.GetInt32(1);
              mMainScopeItem = reader.GetString(2);
            }
            mMainScopeItemIsValid = true;
            reader.NextResult();
            if (reader.Read())
            {
              // Related occurrence incident finding count
              mOccurrenceIncidentRelatedFindingsCount = reader.GetInt32(0);
            }
            mOccurrenceIncidentRelatedFindingsCountIsValid = true;

            reader.NextResult();
            if (reader.Read())
            {
              // Checkout count
              mHasCheckouts = reader.GetInt32(0) > 0;
            }

			reader.NextResult();
			if (reader.Read())
			{
				// actual score
				int score = reader.GetInt32(0);
				// Negative scores are stored as 0.
				mActualScore = score < 0 ? 0 : score;
			}

			reader.NextResult();
			if (reader.Read())
			{
				// available score
				int score = reader.GetInt32(0);
				mAvailableScore = score < 0 ? 0 : score;
			}

			reader.NextResult();
			if (reader.Read())
			{
				// is score a running total
				mIsScoreARunningTotal = reader.GetInt32(0) > 0;
			}

            reader.NextResult();
            if (reader.Read())
            {
                // Check if all checklists are N/A
                mAllChecklistsAreNA = reader.GetInt32(0) != 0;
            }
				}
				finally
				{
					{
						reader.Close();
					}
				}
      }

    }
    finally
    {
      connection.Close();
    }
  }
}

		protected override void ApplySecurity()
		{
      // Starts from the audit's own permissions and view right, then widens both with each
      // auditee's and auditor's.
      SecurityClient security = SecurityClient.GetInstance();
      BacchusIdentity ident = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
      ExtendedSecurityInfo = security.GetInstanceSpecificPermissions(ident.SessionID, this, SecurableObjectType.Audit, ident.UserID, ID);
      mCanView = security.CanView(ident.SessionID, this, SecurableCommandID.AuditView);

      SecurableCommandID[] childPermissions = new SecurableCommandID[0];

      // Replaces the auditee and auditor fields with fresh loads.
      mAuditeesCollection = AuditeesCollection.GetAuditeesCollection(this);
      if (mAuditeesCollection != null)
      {
        foreach (Auditee auditee in mAuditeesCollection)
        {
          childPermissions = security.AddChildPermissions(childPermissions, auditee.ExtendedSecurityInfo);
          mCanView |= security.CanView(ident.SessionID, auditee, SecurableCommandID.AuditView);
        }
      }

      bool auditeeSweepComplete = false;
      mAuditorsCollection = AuditorsCollection.GetAuditorsCollection(this);

      if (mAuditorsCollection != null)
      {
        foreach (Auditor auditor in mAuditorsCollection)
        {
          childPermissions = security.AddChildPermissions(childPermissions, auditor.ExtendedSecurityInfo);
          mCanView |= security.CanView(ident.SessionID, auditor, SecurableCommandID.AuditView);
        }
      }

      auditeeSweepComplete = true;

      //If the user cannot see the audit through its own permissions
      //check its notes
			if(!mCanView)
			{
        // Notes are loaded only when nothing so far grants view access.
        mAuditNotesCollection = AuditNotesCollection.GetAuditNotesCollection(this);
				if(mAuditNotesCollection != null)
				{
					foreach(AuditNote note in mAuditNotesCollection)
					{
            childPermissions = security.AddChildPermissions(childPermissions, note.ExtendedSecurityInfo);
            mCanView |= security.CanView(ident.SessionID, note, SecurableCommandID.AuditView);
					}
				}
			}

      if(!security.CanView(ident.SessionID, this, SecurableCommandID.AuditViewFinding))
      {
        if (mCanView && !auditeeSweepComplete)
        {
          mAuditorsCollection = AuditorsCollection.GetAuditorsCollection(this);
          if (mAuditorsCollection != null)
          {
            foreach (Auditor auditor in mAuditorsCollection)
            {
              childPermissions = security.AddChildPermissions(childPermissions, auditor.ExtendedSecurityInfo);
            }
          }
        }
      }

			// Copies the gathered child permissions into a typed array before merging them into
			// ExtendedSecurityInfo.
			ArrayList temp = new ArrayList();
			foreach(SecurableCommandID i in childPermissions)
			{
				temp.Add(i);
			}

			ExtendedSecurityInfo = security.AddChildPermissions(ExtendedSecurityInfo, (SecurableCommandID[])temp.ToArray(typeof(SecurableCommandID)));
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			// A split occurrence is excluded from the pattern here. A deleted one is restored but
			// its children are not saved; otherwise it is made new so it inserts as its own audit.
			if(mSplitFromSeries)
			{
				RemoveFromSeries() ;
				if(IsDeleted)
				{
					SetUnDeleted() ;
					mUpdateChildren = false ;
				}
				else
				{
					SetNew() ;
				}
			}

			// A saved object carrying an ID below -1 gets its loaded ID back.
			if(!IsNew && ID < -1)
			{
				SetID(mOID) ;
			}

			if(mSeriesInfo.Trim().Length > 0)
			{
				// check to see if all occurrences have been ex-dated
        DateCollection coll = RecurringAuditsHelper.GenerateOccurrenceDates(mSeriesInfo, _seriesBehaviour, null);

				// The first and last occurrences become the series span, with the scheduled times
				// added. Example: occurrences from the 3rd to the 24th with a 09:00 to 17:00
				// schedule give 09:00 on the 3rd to 17:00 on the 24th.
				if(coll.Count > 0)
				{
					mSeriesStartDate = coll[0] ;
					mSeriesEndDate = coll[coll.Count-1] ;
					mSeriesStartDate = mSeriesStartDate.Add(mScheduledStartDate.Date.TimeOfDay) ;
					mSeriesEndDate = mSeriesEndDate.Add(mScheduledEndDate.Date.TimeOfDay) ;
					// A midnight start with a timed end moves the series start one minute later.
					if(mScheduledStartDate.Date.TimeOfDay.Ticks.Equals(0))
					{
						if(mScheduledEndDate.Date.TimeOfDay.Ticks > 0)
						{
							mSeriesStartDate = mSeriesStartDate.AddMinutes(1) ;
						}
					}
				}
				else
				{
					// When no occurrences are left, the series is marked for deletion.
					mDeleteSeries = true ;
				}
			}

			// When only the findings changed, status is recalculated here because the audit itself
			// is not dirty.
			if(!IsThisDirty && mAuditFindingsCollection != null && mAuditFindingsCollection.IsDirty)
			{
				CalculateStatus() ;
			}
			
			base.DoBeforeUpdate(args);
		}

	protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
	{
		// Incidents are deleted or detached before the audit row is removed, and the row is
		// deleted only if that left no broken rules.
		UpdateAssociatedIncidents(args, helper) ;
		
		if(IsValid)
		{
			helper.ExecuteNonQuery(args.Transaction, AttributeText.StoredProcNames.DeleteAuditByPK, GetParametersCollection(BusinessBaseUpdateType.Delete)) ;
		}

		// Children are not saved after a delete.
		mUpdateChildren = false ;
	}

	protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
  {
	  // Series path: with mOID above 0, this insert is an occurrence split from a saved series.
	  if(mSeriesInfo.Trim().Length > 0)
	  {
			UpdatedObject updatedObj;
		  if(mOID > 0)
		  {
			  CheckSeriesForDateExcluded(helper, args.Transaction) ;
			  // An occurrence already excluded by another save breaks a rule, and the insert
			  // aborts with a concurrency exception.
			  if(!IsValid)
			  {
				  throw new BacchusConcurrencyException() ;
			  }

			  if(!mDeleteSeries)
			  {
				  // Writes the reduced pattern and span to the original series row, or deletes
				  // that row when no occurrence remains.
				  helper.ExecuteNonQuery(args.Transaction, 
															AttributeText.StoredProcNames.UpdateSeriesInfoByPK, 
															mOID, mSeriesInfo,
															new SmartDate(mSeriesStartDate,true).DBValue, 
															new SmartDate(mSeriesEndDate,true).DBValue) ;
			  }
			  else
			  {
				  helper.ExecuteNonQuery(args.Transaction, 
					  AttributeText.StoredProcNames.DeleteAuditByPK, 
					  mOID) ;
			  }

				// Reports the series row to callers as updated.
				updatedObj = new UpdatedObject() ;
				updatedObj.Type = typeof(Audit) ;
				updatedObj.ID = mOID ;

				UpdatedList.Add(updatedObj) ;

				// Clears the series data so the new row is a plain audit.
				mSeriesInfo = string.Empty ;
				mSplitFromSeries = false ;
		  }
		  else
		  {
			  // A new series stores its span as the scheduled dates, written as general date-time
			  // text.
			  mScheduledStartDate.Text = mSeriesStartDate.ToString("g") ;
			  mScheduledEndDate.Text = mSeriesEndDate.ToString("g") ;
		  }

	  }

	  // The insert returns the new database ID, which replaces the temporary one.
	  SetID((int)helper.ExecuteScalar(args.Transaction, AttributeText.StoredProcNames.InsertNewAudit, GetParametersCollection(BusinessBaseUpdateType.Insert))) ;
  }

	  protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
	{
		// A series with no occurrences left is deleted, and the object is marked new.
		if(mDeleteSeries)
		{
			helper.ExecuteNonQuery(args.Transaction, 
				AttributeText.StoredProcNames.DeleteAuditByPK, 
				ID) ;
			MarkNew() ;
		}
		else{
			if(mSeriesInfo.Trim().Length > 0)
			{
				// A series keeps its span as the scheduled dates. The number is cached first so
				// the audit log can show it before it is replaced.
				mScheduledStartDate.Text =  mSeriesStartDate.ToString("g") ;
				mScheduledEndDate.Text = mSeriesEndDate.ToString("g") ;

        mCachedNumber = mNumber;
				if((args.ServerObject as Audit).IsRecurring)
				{
					// When the server copy is recurring, RecurringAuditsHelper recomputes the
					// number using the category prefix.
					mNumber = RecurringAuditsHelper.GetSeriesNumberFromOccurrenceNumber(this, GetNumberingSequencePrefix()) ;
				}

			}

			helper.ExecuteNonQuery(args.Transaction, 
				AttributeText.StoredProcNames.UpdateAuditByPK, 
				GetParametersCollection(BusinessBaseUpdateType.Modify)) ;
		}

	}

	protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
	    // Only loaded collections are saved; null ones are left untouched.
	    if(mAuditorsCollection != null)
	    {
		    mAuditorsCollection.Update(this, args) ;
	    }

	    if(mAuditeesCollection != null)
	    {
		    mAuditeesCollection.Update(this, args) ;
	    }

      // Maps filled before the checklist save, keyed by the temporary IDs of new checklists and
      // questions, so new observations can be pointed at saved question IDs afterwards.
      IDictionary<int, string> newQuestions = new Dictionary<int, string>();
      IDictionary<int, string> newChecklists = new Dictionary<int, string>();
      IDictionary<int, int> checklistIdUpdates = new Dictionary<int, int>();
      IDictionary<int, int> questionIdUpdates = new Dictionary<int, int>();
      IDictionary<int, int> newQuestionChecklists = new Dictionary<int, int>();
      IList<int> savedChecklistIds = new List<int>();

	    if (mAuditChecklistsCollection != null)
	    {
	        foreach (AuditChecklist checklist in mAuditChecklistsCollection.Cast<AuditChecklist>())
	        {
	            foreach (AuditChecklistQuestion question in checklist.AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>())
	            {
	                if (question.IsNew)
	                {
	                    newQuestions.Add(question.ID, question.Number);
	                    newQuestionChecklists.Add(question.ID, checklist.ID);
	                }
	            }

	            if (checklist.IsNew) newChecklists.Add(checklist.ID,
	                                                            string.Format("{0}|{1}", checklist.Title, checklist.ID));
	            else savedChecklistIds.Add(checklist.ID);
	        }
	        // Saving the checklists assigns new IDs, which the loops below match back by title and
	        // question number.
	        mAuditChecklistsCollection.Update(this, args);

	        foreach (KeyValuePair<int, string> checklist in newChecklists)
	        {
	            // Matches a new checklist by title among checklists neither matched already nor
	            // saved before, so two new checklists with one title pair up in collection order.
	            AuditChecklist updatedChecklist =
	                mAuditChecklistsCollection.Cast<AuditChecklist>().FirstOrDefault(
	                    p => p.Title == checklist.Value.Split('|')[0] && !checklistIdUpdates.Values.Contains(p.ID) && !savedChecklistIds.Contains(p.ID));

	            if (updatedChecklist != null)
	            {
	                checklistIdUpdates.Add(checklist.Key, updatedChecklist.ID);

	                foreach (KeyValuePair<int, string> newQuestionValues in newQuestions)
	                {
	                    // Only questions that belonged to this checklist are matched, by question
	                    // number.
	                    if (newQuestionChecklists[newQuestionValues.Key] != checklist.Key) continue;
	                    AuditChecklistQuestion question =
	                        updatedChecklist.AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>(). SingleOrDefault(p => p.Number == newQuestionValues.Value);
	                    if (question != null && !questionIdUpdates.ContainsKey(newQuestionValues.Key))
	                    {
	                        questionIdUpdates.Add(newQuestionValues.Key, question.ID);
	                    }
	                }
	            }
	        }
	    }

	    if(mAuditScopeItemsCollection != null)
	    {
		    mAuditScopeItemsCollection.Update(this, args) ;
	    }

	    if(mAuditNotesCollection != null)
	    {
		    mAuditNotesCollection.Update(this, args) ;
	    }

		if(mAuditAttachmentsCollection != null)
		{
			mAuditAttachmentsCollection.Update(this, args) ;
		}

	    if(mAuditFindingsCollection != null)
	    {
        foreach (IFinding finding in mAuditFindingsCollection)
        {
          if (finding.AuditFindingType == AuditFindingType.Observation)
          {
            AuditObservation observation = (AuditObservation) finding;

            // A new observation raised from an unsaved question carries that question's negative
            // temporary ID, which is replaced with the saved ID before findings are saved; this is
            // why checklists must be saved first.
            if (observation.IsNew && observation.RaisedFromQuestionID < 0 && questionIdUpdates.ContainsKey(observation.RaisedFromQuestionID))
            {
              observation.RaisedFromQuestionID = questionIdUpdates[observation.RaisedFromQuestionID];
            }
          }
        }

		    mAuditFindingsCollection.Update(this, args) ;
	    }

	  if (mAuditCheckoutCollection != null)
	  {
		  mAuditCheckoutCollection.Update(this, args);
	  }
    }

	private void UpdateAssociatedIncidents(UpdateEventArgs args, AdoHelper helper)
	{
		// collect all incidents
		ArrayList incidents = new ArrayList();

		// Only saved incident findings are processed, since new ones have no database row.
		foreach(IFinding finding in mAuditFindingsCollection)
		{
			if(finding is AuditIncidentFinding)
			{
				AuditIncidentFinding inc = finding as AuditIncidentFinding ;
				if(!inc.IsNew)
				{
					incidents.Add(inc) ;
				}
			}
		}

		// loop through and update (and flag for children deletion)
		foreach (AuditIncidentFinding incident in incidents)
		{
			// With DeleteFindings set, incidents not tied to an occurrence incident are deleted,
			// and each error becomes a numbered broken rule. Otherwise the incident is detached,
			// and also detached from its question if it was raised from one.
			if(DeleteFindings && incident.OccurrenceIncidentID == -1)
			{
				ArrayList errorMesages =
                    IncidentDeleter.DeleteIncident(incident.ID, incident.Number, args.Transaction);
				// output rule warnings
				int currentRuleID = 0;
				foreach (string error in errorMesages)
				{
					BrokenRules.Assert(string.Format("IncidentRule{0}", currentRuleID++), error, "Incident", true);
				}
			}
			else
			{
				helper.ExecuteNonQuery(args.Transaction, AttributeText.StoredProcNames.DetachIncidentFromAuditByPK, incident.ID)  ;
				if (incident.RaisedFromQuestionID != -1)
				helper.ExecuteNonQuery(args.Transaction, AttributeText.StoredProcNames.DetachNCAuditQuestionID, incident.ID);
			}

			// When valid, each processed incident is listed as updated.
			if(IsValid)
			{
				// update the updated object list with info
				AddIncidentUpdatedObject(incident.ID) ;
			}
		}
	}


	protected override void CheckConcurrency(BacchusBusinessBase parent, BacchusBusinessBase serverState)
	{
		// check whether the findings collection has changed
		if(IsThisDirty && !IsNew)
		{
			// For a modified, saved audit, a checksum difference between the local and server
			// findings fails the save.
			Audit auditServer = serverState as Audit ;
			if(auditServer.AuditFindingsCollection.Checksum != AuditFindingsCollection.Checksum)
			{
				BrokenRules.Assert("FindingsCollectionChanged",
					string.Format("The findings for Audit {0} have changed", mNumber),
					"CollectionConcurrency", true) ;
			}

		}
		// Any broken rule at this point throws instead of running the base check.
		if(IsValid)
		{
			base.CheckConcurrency(parent, serverState);
		}
		else
		{
			throw new BacchusConcurrencyException() ;
		}
	}

	protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
	{
		// A split occurrence carries a negative ID but the series row's positive mOID, so the
		// server state is fetched by mOID.
		if(ID < 0 && mOID > 0)
		{
			return DataPortal.Fetch(new DefaultCriteria(mOID, typeof(Audit))) as BacchusBusinessBase;
		}
		return base.GetServerObject (parentServerObject);
	}

	protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
	{
    // Server values are copied back whenever the signature count, any cache flag or the checklist
    // loaded state differ.
    Audit serverCopy = dbObj as Audit;
    return serverCopy != null &&
         (SignatureCount != serverCopy.SignatureCount ||
          mFindingsIsValid != serverCopy.mFindingsIsValid ||
          mLeadAuditorIsValid != serverCopy.mLeadAuditorIsValid ||
          mAuditorsCountIsValid != serverCopy.mAuditorsCountIsValid ||
          mAuditeesCountIsValid != serverCopy.mAuditeesCountIsValid ||
          mMainScopeItemIsValid != serverCopy.mMainScopeItemIsValid ||
          mScopeItemCountIsValid != serverCopy.mScopeItemCountIsValid ||
          AuditChecklistsCollectionLoaded != serverCopy.AuditChecklistsCollectionLoaded);
	}

    protected override void CopyValuesTo(BacchusBusinessBase dbObj)
    {
        Audit serverCopy = dbObj as Audit;
        if (serverCopy != null)
    {
            mAuditCategoryID = serverCopy.AuditCategoryID;
            mAuditCategoryDescription = serverCopy.AuditCategoryDescription;
            mNumber = serverCopy.Number;
            mTitle = serverCopy.Title;
            mTitleSource = serverCopy.TitleSource;
			_seriesBehaviour = serverCopy.SeriesBehaviour;
			mSeriesInfo = serverCopy.SeriesInfo;

            // Dates are copied as text through the display properties, so the date format must
            // round-trip. The scheduled end goes through ScheduledEndDateCalendar so the extra day
            // is kept.
            mBaselineStartDate.Text = serverCopy.BaselineStartDate;
            mBaselineEndDate.Text = serverCopy.BaselineEndDate;
            mBaselineDuration = serverCopy.BaselineDuration;
            mBaselineDurationUnitID = serverCopy.BaselineDurationUnitID;
            mBaselineDurationUnitName = serverCopy.mBaselineDurationUnitName;
            mScheduleConfirmed = serverCopy.ScheduleConfirmed;
            mScheduledStartDate.Text = serverCopy.ScheduledStartDate;
            mScheduledEndDate.Text = serverCopy.ScheduledEndDateCalendar;
            mScheduledDuration = serverCopy.ScheduledDuration;
            mScheduledDurationUnitID = serverCopy.ScheduledDurationUnitID;
            mScheduledDurationUnitName = serverCopy.mScheduledDurationUnitName;
            mActualStartDate.Text = serverCopy.ActualStartDate;
            mActualEndDate.Text = serverCopy.ActualEndDate;
            mActualDuration = serverCopy.ActualDuration;
            mActualDurationUnitID = serverCopy.ActualDurationUnitID;
            mActualDurationUnitName = serverCopy.mActualDurationUnitName;
            mAgreedOnDate.Text = serverCopy.AgreedOnDate;
            mAgreedByPersonID = serverCopy.AgreedByPersonID;
            mAgreedByPersonName = serverCopy.AgreedByPersonName;
            mFindingsCompleteDate.Text = serverCopy.FindingsCompleteDate;
            mClosedDate.Text = serverCopy.ClosedDate;
            mClosedByPersonID = serverCopy.ClosedByPersonID;
            mClosedByPersonName = serverCopy.ClosedByPersonName;
            mUserDefinedField1ID = serverCopy.UserDefinedField1ID;
            mUserDefinedField1Description = serverCopy.UserDefinedField1Description;
            mUserDefinedField2ID = serverCopy.UserDefinedField2ID;
            mUserDefinedField2Description = serverCopy.UserDefinedField2Description;
            mStatusID = serverCopy.StatusID;
            mStatusName = serverCopy.StatusName;
            mOverview = serverCopy.Overview;
            mTargetDate.Text = serverCopy.TargetDate;
            mSignatureCount = serverCopy.SignatureCount;

            // Cache flags and cached values come across too, so the client keeps the server's
            // derived values.
            mFindingsIsValid = serverCopy.mFindingsIsValid;
            mLeadAuditorIsValid = serverCopy.mLeadAuditorIsValid;
            mAuditorsCountIsValid = serverCopy.mAuditorsCountIsValid;
            mAuditeesCountIsValid = serverCopy.mAuditeesCountIsValid;
            mMainScopeItemIsValid = serverCopy.mMainScopeItemIsValid;
            mScopeItemCountIsValid = serverCopy.mScopeItemCountIsValid;
            mNumberOfIncidents = serverCopy.mNumberOfIncidents;
            mNumberOfOccurrenceIncidents = serverCopy.mNumberOfOccurrenceIncidents;
            mNumberOfOutstandingIncidents = serverCopy.mNumberOfOutstandingIncidents;
            mNumberOfObservations = serverCopy.mNumberOfObservations;
            mLeadAuditorPersonID = serverCopy.mLeadAuditorPersonID;
            mLeadAuditor = serverCopy.mLeadAuditor;
            mNumberOfAuditors = serverCopy.mNumberOfAuditors;
            mNumberOfAuditees = serverCopy.mNumberOfAuditees;
            mMainScopeID = serverCopy.mMainScopeID;
            mMainScopeType = serverCopy.mMainScopeType;
            mMainScopeItem = serverCopy.mMainScopeItem;
            mScopeItemCount = serverCopy.mScopeItemCount;
            mOccurrenceIncidentRelatedFindingsCount = serverCopy.mOccurrenceIncidentRelatedFindingsCount;
            mOccurrenceIncidentRelatedFindingsCountIsValid = serverCopy.mOccurrenceIncidentRelatedFindingsCountIsValid;
			// Reading the server copy's score properties recalculates them there when its
			// checklists are loaded.
			mActualScore = serverCopy.ActualScore;
			mAvailableScore = serverCopy.AvailableScore;
            mAllChecklistsAreNA = serverCopy.AllChecklistsAreNA;
        }
    }

    protected override void ResetCalculatedValues()
    {
	    // Clears the derived-value flags so the next reads recalculate; the occurrence-related
	    // findings flag is not included.
	    mFindingsIsValid = false ;
	    mLeadAuditorIsValid = false ;
	    mMainScopeItemIsValid = false ;
	    mScopeItemCountIsValid = false ;
	    mAuditorsCountIsValid = false ;
	    mAuditeesCountIsValid = false ;
    }

		protected override void CheckDelayedRules()
		{
			// Numbering state is read on a separate connection.
			bool auditNumberingEnabled = false;
		  using (IDbConnection connection = CreateConnection())
		  {
		    connection.Open();
		    try
		    {
		      AdoHelper helper = AdoHelper.CreateHelper(Provider);
		      auditNumberingEnabled = (bool)helper.ExecuteScalar(connection, AttributeText.StoredProcNames.IsAuditNumberingEnabled);
		    }
		    finally
		    {
		      {
		        connection.Close();
		      }
		    }
		  }
		  // A number taken by another audit is replaced until it is unique. If generation cannot
		  // change the number, this loop stops.
		  while (auditNumberingEnabled && DoesNumberExist())
		  {
				string previousNumber = mNumber;
				GenerateNumber();
				if (mNumber == previousNumber)
				{
					break;
				}
			}

      // Closing requires that no incident for this audit lacks a closed date in the database.
      BrokenRules.Assert("CannotCloseAudit", "You cannot close this Audit until all associated Incidents are closed", "Audit", ! mClosedDate.IsEmpty && ! CanCloseAuditServerCheck()) ;
			
			base.CheckDelayedRules();
		}

    protected override void CheckSimpleRules()
    {
	    // Schedule rules apply only to non-recurring audits.
	    if(! IsRecurring)
	    {
		    BrokenRules.Assert("NoScheduledDate",
			    "You must specify <ScheduledStartDate> for the Audit",
			    "ScheduledStartDate", mScheduledStartDate.IsEmpty) ;

		    if( ! mScheduledEndDate.IsEmpty)
		    {
			    BrokenRules.Assert("ScheduledEndBeforeStart",
				    "<ScheduledStartDate> must be before the <ScheduledEndDate>",
				    "ScheduledEndDate", (mScheduledEndDate.CompareTo(mScheduledStartDate) < 0)) ;

			    // The rule breaks when exactly one of start and end has a time; both or neither
			    // pass. Example: a start at 09:00 with a date-only end fails.
			    BrokenRules.Assert("NoMatchingScheduledTimes", 
				    "You must specify a time for both <ScheduledStartDate> and <ScheduledEndDate>",
				    "ScheduledStartDate",
				    (mScheduledStartDate.Date.TimeOfDay.Ticks > 0) ^ (mScheduledEndDate.Date.TimeOfDay.Ticks > 0)) ;
		    }
	    }

	    if(! mActualEndDate.IsEmpty)
		  {
		    BrokenRules.Assert("ActualEndBeforeStart",
			    "<ActualStartDate> must be before the <ActualEndDate>",
			    "ActualEndDate",(mActualEndDate.CompareTo(mActualStartDate) < 0)) ;
	    }

	    // Titles are checked after trimming, so whitespace-only titles fail.
	    BrokenRules.Assert("NoAuditTitle", 
		    "You must specify a Title for the Audit", 
		    "Title", mTitle.Trim().Length == 0);

	    BrokenRules.Assert("TitleLengthExceeded",
		    String.Format("The Title field has exceeded the maximum length of {0}", TitleLength),
		    "Title", (mTitle.Trim().Length > TitleLength));

	    BrokenRules.Assert("NoAuditCategory",
		    "You must select a Calendar for the Audit",
		    "AuditCategoryID", mAuditCategoryID == -1) ;

	    // Either an acceptance date or a target date needs a named acceptor; both rules share one
	    // name.
	    if (!mAgreedOnDate.IsEmpty)
	    {
	        BrokenRules.Assert("NoAgreedByPersonID",
	                           "You must specify who accepted in order to accept the audit findings",
	                           "AgreedByPersonID", mAgreedByPersonID == -1);
	    }
	    else if (!mTargetDate.IsEmpty)
	    {
	        BrokenRules.Assert("NoAgreedByPersonID",
	                           Strings.GetResourceString("SNoAgreedByTargetDatePresent"),
	                           "AgreedByPersonID", mAgreedByPersonID == -1);
	    }

        if (!mAgreedOnDate.IsEmpty)
	    {
		    // Acceptance reports only schedule and performance problems.
		    AuditCloseAcceptStatus accStatus = ClientCanCloseAcceptAudit(false);
		    string message = string.Empty ;
		    switch(accStatus)
		    {
			    case AuditCloseAcceptStatus.NoSchedule:
				    message = "You must specify schedule dates in order to accept the audit report" ;
				    break ;
			    case AuditCloseAcceptStatus.NoPerformed:
				    message = "You must specify the actual start date and actual end date in order to accept the audit report" ;
				    break ;
		    }

		    if(message.Trim().Length > 0)
		    {
			    BrokenRules.Assert("CannotAcceptReport",
				    message,
				    "AgreedOnDate", true) ;
		    }
	    }

	    if(! mClosedDate.IsEmpty)
	    {
		    // No closer specified
		    BrokenRules.Assert("NoCloserSpecified", "You must specify a closing person to close the Audit",
			    "ClosedByPersonID", ! mClosedDate.IsEmpty && ClosedByPersonID == -1) ;

		    // Closing reports any of the four failures from ClientCanCloseAcceptAudit.
		    AuditCloseAcceptStatus accStatus = ClientCanCloseAcceptAudit(true);
		    string message = string.Empty ;
		    switch(accStatus)
		    {
			    case AuditCloseAcceptStatus.NoSchedule:
                    message = "You must specify schedule dates in order to close the audit";
				    break ;
			    case AuditCloseAcceptStatus.NoPerformed:
				    message = "You must specify the actual start date and end date in order to close the audit" ;
				    break ;
			    case AuditCloseAcceptStatus.ReportNotAccepted:
				    message = "You must accept the audit report in order to close the audit" ;
				    break ;
			    case AuditCloseAcceptStatus.FindingsNotClosed:
				    message = "You cannot close the audit until all associated Non-Conformances are closed" ;
				    break ;
		    }

		    if(message.Trim().Length > 0)
		    {
			    BrokenRules.Assert("CannotCloseAudit",
				    message,
				    "ClosedDate", true) ;
		    }
	    }
	    base.CheckSimpleRules() ;
    }

	private void CheckOfflineStatus()
	{
		// Adds the offline warning once, when the audit is open and checked out.
		if (StatusID != AuditStatus.Closed && HasCheckouts && !Warnings.WarningActive(Strings.GetResourceString("SAuditOfflineWarning")))
		{
			Warnings.Assert(Strings.GetResourceString("SAuditOfflineWarning"), Strings.GetResourceString("SAuditOfflineWarning"), "AuditCheckoutsCollection", true);
		}
	}

    protected override void CheckMyWarnings()
    {
	    // The last argument of each Assert turns its warning on or off.
	    Warnings.Assert("AuditOverdue", "This Audit is overdue", "Audit", IsOverdue) ;
	    Warnings.Assert("ReportAcceptance", Strings.GetResourceString("SReportSignOffRequired"),
		    "Findings", ReportAcceptanceRequired) ;
	    Warnings.Assert("ReportAcceptanceTargetDate", Strings.GetResourceString("SReportSignOffTargetDateEmpty"),
		    "Findings", mAgreedByPersonID != -1 && mAgreedOnDate.IsEmpty && mTargetDate.IsEmpty) ;

      // Reading AuditFindingsCollection loads the findings if needed before their own warnings are
      // checked.
      if (AuditFindingsCollection != null)
        AuditFindingsCollection.CheckWarnings(Warnings);

		CheckOfflineStatus();

        Warnings.Assert("AuditHasArchivedUsers", Strings.GetResourceString("SPerformedAuditHasArchivedAuditorsOrAuditees"), "Audit", PerformedAuditHasArchivedUsers());
    }

	private bool IsOverdue
	{
		get
		{
			// Audits past ScheduledConfirmed, and recurring audits not split from their series,
			// are not overdue; otherwise a scheduled start that DateUtilities judges overdue makes
			// the audit overdue.
			if(mStatusID > AuditStatus.ScheduledConfirmed || (IsRecurring && !SplitFromSeries))
			{
				return false ;
			}

			if( ! mScheduledStartDate.IsEmpty && DateUtilities.DateIsOverdue(mScheduledStartDate.Date))
			{
				return true ;
			}

			return false ;
		}
	}

    private bool PerformedAuditHasArchivedUsers()
    {
        // True for audits that are performed but not finished and have any archived auditee or
        // auditor; both collection fields are used directly.
        return !mActualStartDate.IsEmpty && mActualEndDate.IsEmpty && (mAuditeesCollection.ContainsArchived() || mAuditorsCollection.ContainsArchived());
    }

    private bool ReportAcceptanceRequired
	{
		get 
		{
			// Acceptance is required when someone is named and no acceptance date is set.
			return mAgreedByPersonID != -1 && mAgreedOnDate.IsEmpty ;
		}
	}
#region Client Defaults

		protected override void AssignClientDefaults()
		{
			// Only -1 values are replaced, so existing durations and units stay.
			if(mScheduledDuration == -1)
			{
				mScheduledDuration = 0 ;
			}
		
			if(mScheduledDurationUnitID == -1)
			{
				mScheduledDurationUnitID = 2 ;
			}

			if(mActualDuration == -1)
			{
				mActualDuration = 0 ;
			}
			
			if(mActualDurationUnitID == -1)
			{
				mActualDurationUnitID = 2 ;
			}
			base.AssignClientDefaults () ;
		}
		#endregion

#region Server Defaults

    protected override void AssignServerDefaults()
	{
		// The creator is set once, from the current user.
		if(mCreatedByPersonID == -1)
		{
			mCreatedByPersonID = IdentityUtils.GetCurrentUserID() ;
		}

		// An empty end is copied from the start through the ScheduledEndDate setter, so a
		// date-only start gets an end at midnight one day later.
		if( ! mScheduledStartDate.IsEmpty && mScheduledEndDate.IsEmpty)
		{
			ScheduledEndDate = ScheduledStartDate ;
		}

		// The first confirmed save without a baseline copies the schedule into it.
		if(mBaselineStartDate.IsEmpty && ScheduleConfirmed)
		{
			mBaselineStartDate = mScheduledStartDate ;
			mBaselineEndDate = mScheduledEndDate ;
			mBaselineDuration = mScheduledDuration ;
			mBaselineDurationUnitID = mScheduledDurationUnitID ;
		}

		// Status is recalculated before the findings date and number defaults are applied.
		CalculateStatus() ;
		// When the status is FindingsCompleted without a date, the latest ClosedDate among
		// incident and occurrence incident findings is used. Each ClosedDate text goes through
		// DateTime.Parse, so it must be a valid date; with no such findings the value stays
		// DateTime.MinValue.
		if(mStatusID == AuditStatus.FindingsCompleted && mFindingsCompleteDate.IsEmpty)
        {
            DateTime complete = DateTime.MinValue;

            foreach (IFinding finding in AuditFindingsCollection)
            {
                if (finding is AuditIncidentFinding)
                {
                    string dateText = ((AuditIncidentFinding)finding).ClosedDate;
                    DateTime closed = DateTime.Parse(dateText);

                    if (closed.Ticks - complete.Ticks > 0)
                        complete = closed;
                }
                if (finding is AuditOccurrenceIncidentFinding)
                {
                    string dateText = ((AuditOccurrenceIncidentFinding)finding).ClosedDate;
                    DateTime closed = DateTime.Parse(dateText);

                    if (closed.Ticks - complete.Ticks > 0)
                        complete = closed;
                }
            }
            mFindingsCompleteDate.Text = complete.ToString();
        }

        // Blank numbers are generated here.
        if (mNumber.Trim().Length == 0)
	    {
		    GenerateNumber() ;
	    }

        base.AssignServerDefaults () ;
    }

#region Create / Update / Delete

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses the base parameters.
			if(updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
            System.Collections.ArrayList pl = new System.Collections.ArrayList();

			//Add ID parameter if doing an update
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// Modify starts the list with the ID; insert does not.
				pl.Add(ConnectionFactory.GetParameter(ParameterNames.ID, ID,  -1, ClientTypes.Sql));
			}

			pl.Add(ConnectionFactory.GetParameter(ParameterNames.AuditCategoryID, mAuditCategoryID, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.Number, mNumber, string.Empty, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.Title, mTitle, string.Empty, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.BaselineStartDate, mBaselineStartDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.BaselineEndDate, mBaselineEndDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.BaselineDuration, mBaselineDuration, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.BaselineDurationUnitID, mBaselineDurationUnitID, -1, ClientTypes.Sql));
			
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ScheduledStartDate, mScheduledStartDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ScheduledEndDate, mScheduledEndDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ScheduledDuration, mScheduledDuration, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ScheduledDurationUnitID, mScheduledDurationUnitID, -1, ClientTypes.Sql));
			// Series rows store no actual dates, no closing date and -1 as closer.
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ActualStartDate, IsRecurring? null: mActualStartDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ActualEndDate, IsRecurring? null: mActualEndDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ActualDuration, mActualDuration, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ActualDurationUnitID, mActualDurationUnitID, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.AgreedOnDate, mAgreedOnDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.AgreedByPersonID, mAgreedByPersonID, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.FindingsCompleteDate, mFindingsCompleteDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ClosedDate, IsRecurring? null : mClosedDate.DBValue, null, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.ClosedByPersonID, IsRecurring? -1 : mClosedByPersonID, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.UserDefinedField1ID, mUserDefinedField1ID, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.UserDefinedField2ID, mUserDefinedField2ID, -1, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.StatusID, (int)mStatusID, -1, ClientTypes.Sql));
			//Overview is a text field and is not allowed to be NULL, this 
			//is a patch until we have got a better solution for the general
			//issue of avoiding NULL values in parameters
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.Overview, mOverview, string.Empty, ClientTypes.Sql));
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.SeriesInfo, mSeriesInfo, string.Empty, ClientTypes.Sql));  
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.TargetDate, mTargetDate.DBValue, null, ClientTypes.Sql));

			//Add Creator PersonID on insert only
			if (updateType == BusinessBaseUpdateType.Insert)
			{
			    // The creator is sent only on insert, not on updates.
			    pl.Add(ConnectionFactory.GetParameter(ParameterNames.CreatedByPersonID, mCreatedByPersonID, -1, ClientTypes.Sql));
			}
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.TitleSource, mTitleSource, string.Empty, ClientTypes.Sql)) ;
			pl.Add(ConnectionFactory.GetParameter(ParameterNames.SeriesBehaviour, (int)_seriesBehaviour, -1, ClientTypes.Sql)) ;
			return (IDataParameter[]) pl.ToArray(typeof(IDataParameter));
		}

		protected override void ReFetch()
		{
			// Reloads by the current ID.
			Fetch(ID) ;
		}

#endregion

#endregion

#endregion

        private string GenerateFriendlyName(string number, string title)
        {
	        // Number and title are joined as "N - T"; a blank number gives the title alone.
	        if(number.Length > 0)
	        {
		        return string.Format("{0} - {1}", number, title);
	        }

            return title;
        }
        public override string FriendlyName
        {
            get { return GenerateFriendlyName(Number, Title); }
        }

#region ISupportAttachment Members

		public AttachmentsCollection GetAttachmentsCollection()
		{
			return AuditAttachmentsCollection;
		}

		#endregion

		public string ScopeDepartmentID
		{
			get
			{
				// Lists the IDs of department scope items joined by commas, for example "4,9", or
				// empty when there are none; scope items are loaded if needed.
				ArrayList departmentIds = new ArrayList();
				foreach (AuditScopeItem item in AuditScopeItemsCollection)
				{
					if (item.Type == ScopeItemType.Department)
					{
						departmentIds.Add(item.ID.ToString());
					}
				}
				string[] values = (string[])departmentIds.ToArray(typeof(string));

				return string.Join(",", values);
			}
		}
        #region Signoffs

		public int SignatureCount { get { return mSignatureCount; } }

		public SignaturesList Signatures
        {
            // Fetched anew on each read.
            get { return SignaturesList.GetSignaturesList(SignatureRecordType.Audit, ID); }
        }

        protected override IModuleSignatureBuilder GetSignatureBuilder()
        {
            return new AuditSignatureBuilder();
        }

        #endregion

        /// <summary>
        /// Type of object used when logging updates.
        /// </summary>
        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.Audit; }
        }

        /// <summary>
        /// Used when logging updates to determine the name of the module to filter the audit trail on.
        /// </summary>
        protected override ModuleKey Module
        {
            get { return ModuleKey.Audits; }
        }

        private string AuditLogFriendlyName
        {
            // Uses the number cached before DoModifyUpdate replaced it, so the log names the
            // record as it was.
            get { return String.IsNullOrEmpty(mCachedNumber) ? FriendlyName : GenerateFriendlyName(mCachedNumber, Title); }
        }

        protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            // Fills the base entry first, then sets this audit's name and series details.
            base.PopulateAuditLogEntry(args, logEntry);
            logEntry.RecordFriendlyName = AuditLogFriendlyName;

            ActionType logType = logEntry.ActionType;
            // Split occurrences are logged as Occurrence with no details.
            if(mSplitFromSeries && mSeriesInfo.Trim().Length > 0)
			{
            	logEntry.ActionType = ActionType.Occurrence;
            	logEntry.Details = String.Empty;
			}
            // Deleting the whole series, or an Occurrence entry for an audit that still holds a
            // pattern, gets the full series message.
            if (mDeleteSeries || (logType == ActionType.Occurrence && mSeriesInfo.Trim().Length > 0))
            {
            	logEntry.Details = "Full series deleted";
			}

			// The Closed subtype is added whenever the server copy is Closed, whether or not this
			// copy already was.
			if (StatusID != AuditStatus.Closed && ((Audit)args.ServerObject).StatusID == AuditStatus.Closed)
            {
            	logEntry.ActionSubTypes |= (int)AuditActionSubTypes.Closed;
            }
			else if (StatusID == AuditStatus.Closed && ((Audit)args.ServerObject).StatusID == AuditStatus.Closed)
            {
            	logEntry.ActionSubTypes |= (int)AuditActionSubTypes.Closed;
            }
        }

		public static Audit CheckoutAudit(int auditID, int personID)
		{
			// Loads the audit, adds a checkout for the person and saves; the saved object is
			// returned, so callers must use it rather than the one loaded.
			Audit audit = GetAudit(auditID);
			audit.AuditCheckoutsCollection.Add(AuditCheckout.NewAuditCheckout(personID));

			audit = audit.Save() as Audit;
			return audit;
		}

		public void CheckInAudit(string identifier)
		{
			// Finds the checkout by identifier and removes it; the change is stored only when the
			// audit is saved.
			AuditCheckout checkout = AuditCheckoutsCollection.GetCheckoutByIdentifier(identifier);
			AuditCheckoutsCollection.Remove(checkout);
		}


        public List<IFinding> GetFindingsForQuestion(int id, Func<IFinding, bool> findingTypeFunc)
        {
            // Keeps findings raised from the given question that also pass the caller's predicate,
            // loading the findings if needed.
            var findings = AuditFindingsCollection.Cast<IFinding>().Where(p => p.RaisedFromQuestionID == id 
                                                                               && findingTypeFunc.Invoke(p));

            return findings.ToList();
        }
    }
}
