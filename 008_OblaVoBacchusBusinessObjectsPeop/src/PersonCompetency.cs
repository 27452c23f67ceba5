/*
 * Represents one competency held by a person as a child object, with actual and target dates, a
 * status and its own collection of requirements. A factory either creates a new instance with an
 * ID from Session2.NewID, optionally copying values and requirements from another competency, or
 * builds one from a data reader. In the reader case, Fetch reads the row's columns and then
 * FetchChildren loads the requirements stored for this competency. Property setters mark the
 * object dirty only when the value actually changes. On save, DoUpdateChildCollections pushes the
 * requirements through their own Update, and GetParametersCollection appends this class's columns
 * to the base parameters. Uniqueness within the person's competency list is checked against the
 * local parent collection and again against the server copy.
 */
using System;
using System.Data;
using System.Reflection;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataProvider;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;
using OblaVo.Utilities;
namespace OblaVo.Bacchus.BusinessObjects.People
{ 
[Serializable()]
[AuditLogFriendlyName("FriendlyName")]
public class PersonCompetency : CompetencyBase, ISupportRequirements
{
    /// <summary>
    /// Filled only from the PersonIsDeleted column during a fetch; the class offers no setter.
    /// </summary>
    private bool mPersonIsArchived;
    /// <summary>
    /// SmartDate(true) treats an empty date as the minimum date, and FetchViaColumnNames passes
    /// EmptyIsMin back so fetched dates keep the same empty handling.
    /// </summary>
    private SmartDate mActualDate = new SmartDate(true);
    private SmartDate mTargetDate = new SmartDate(true);
    /// <summary>
    /// Stays -1 until a status is assigned, fetched or copied.
    /// </summary>
    private int mStatusID = -1;
    private string mStatusDescription = string.Empty;
    /// <summary>
    /// Starts as an empty new collection, so a new competency has requirements without any database
    /// load; FetchChildren replaces it for fetched competencies.
    /// </summary>
    [AutoObserve()]
    [AutoDispose()]
    private PersonRequirementsCollection mRequirements = PersonRequirementsCollection.NewPersonRequirementsCollection();
    private ChangeDetailsList mChanges = new ChangeDetailsList();

    #region Constructors

    /// <summary>
    /// Private, so instances come only from the static factories; MarkAsChild makes the object part
    /// of its parent's save rather than savable on its own.
    /// </summary>
    private PersonCompetency() : base()
    {
        
        MarkAsChild();
        RegisterToObjects();
    }

    private PersonCompetency(int ID) : this()
    {
        SetID(ID);
    }
    #endregion // Constructors

    #region Public Properties

    public int StatusID
    {
        get { return mStatusID;}
        set
        {
            // Comparing first means assigning the same value neither marks the object dirty nor
            // raises a notification.
            if (mStatusID != value)
            {
                mStatusID = value;
                MarkDirtyNotify("StatusID", mStatusID, "");
            }
        }
    }

	[Visibility(VisibilityTargets.Server)]
	[SystemKeyField("StatusID")]
	public string StatusDescription
    {
        get { return mStatusDescription;}
        // Unlike the other setters, this one neither compares nor marks the object dirty.
        set { mStatusDescription = value;}
    }
    public string ActualDate
    {
        get
        {
            // The format is applied on every read, so Text follows the current DateFormat
            // settings; the setter compares against the same Text.
            DateFormat.ApplyFormat(mActualDate);
            return mActualDate.Text;
        }
        set
        {
            if (mActualDate.Text != value)
            {
                mActualDate.Text = value;
                MarkDirtyNotify("ActualDate", mActualDate, "");
            }
        }
    }

    [Visibility(VisibilityTargets.Server)]
    public DateTime ActualDateTime
    {
        get { return mActualDate.Date;}
    }

    public bool Completed
    {
        // An unset date has empty text, so Completed is false until an actual date is entered.
        get { return ActualDate != string.Empty; }
    }
    
    public string TargetDate
    {
        get
        {
            DateFormat.ApplyFormat(mTargetDate);
            return mTargetDate.Text;
        }
        set
        {
            if (mTargetDate.Text != value)
            {
                mTargetDate.Text = value;
                MarkDirtyNotify("TargetDate", mTargetDate, "");
            }
        }
    }

    [Visibility(VisibilityTargets.Server)]
    public DateTime TargetDateTime
    {
        get { return mTargetDate.Date;}
    }

    public bool PersonIsArchived
    {
        get { return mPersonIsArchived; }
    }

    #endregion // Public Properties

    #region Children Properties

    [Visibility(VisibilityTargets.Server)]
    public PersonRequirementsCollection Requirements
    {
        get
        {
            // The field is set by its initializer and by FetchChildren, so this branch runs only
            // when it is null; the loaded collection is then passed with the current EditLevel to
            // LazyLoadManager.CompleteLazyLoad.
            if (mRequirements == null)
            {
                mRequirements = PersonRequirementsCollection.GetPersonRequirementsCollection(this);
                LazyLoadManager.CompleteLazyLoad(this, mRequirements, EditLevel);
            }
            return mRequirements;
        }
    }
    #endregion // Children Properties
    #region Internal Methods

    internal void UpdateRequirements(
        PersonTrainingEvent tEvent,
        int originalTempID)
    {
        // Going through the Requirements property means a null collection is loaded before the
        // update is passed on.
        Requirements.UpdateRequirements(
            tEvent,
            originalTempID);
    }
    #endregion // Internal Methods
    #region Private Methods

    private void FetchChildren()
    {
        // Replaces the empty collection from construction with the one stored for this competency.
        mRequirements = 
            PersonRequirementsCollection.GetPersonRequirementsCollection(this);

        // Called again because the constructor's call ran before this collection existed.
        RegisterToObjects();
        
    }
    #endregion // Private Methods
    #region Children Updates

    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
        // A null collection is skipped, so nothing is written for requirements that were never
        // loaded.
        if (mRequirements != null)
        {
            mRequirements.Update(this, args);
        }
    }
    #endregion // Children Updates
    #region Factory Methods

    internal static PersonCompetency NewPersonCompetency()
    {
        return new PersonCompetency(Session2.NewID);
    }

    /// <summary>
    /// The new object gets its own ID; values and requirements are then taken from the given
    /// competency.
    /// </summary>
    internal static PersonCompetency NewPersonCompetency(CompetencyBase competency)
    {
        PersonCompetency p = new PersonCompetency(Session2.NewID);
        p.CopyFromExisting(competency);
        return p;
    }

    internal static PersonCompetency GetPersonCompetency(
        SafeDataReader reader)
    {
        // No ID is assigned here; everything, including the ID, comes from the reader during
        // Fetch.
        PersonCompetency p =
            new PersonCompetency();
        p.Fetch(reader, true);
        return p;
    }

	public void Apply(CompetencyBase competency)
	{
		// Clearing first keeps the previous competency's requirements from staying alongside the
		// copied ones; reading Requirements may load them before they are cleared.
		Requirements.Clear();
        
		CopyFromExisting(competency);
        // Empty arguments, so the change is not tied to any single property.
        MarkDirtyNotify("", "", "");		
	}
    #endregion // Factory Methods
    #region Data Access

    protected override void Fetch(
        CSLA.Data.SafeDataReader reader, bool textBased)
    {
        base.Fetch(reader, textBased);
        // Runs after base.Fetch so that the requirements are loaded for a competency whose values
        // are already set.
        FetchChildren();
    }

    protected override void FetchViaColumnNames(
        SafeDataReader reader)
    {
        base.FetchViaColumnNames(reader);
        // The parent is the person; this value is sent back as @PersonID on insert and modify.
        SetParentID(reader.GetInt32("PersonID"));
        mActualDate = 
			reader.GetSmartDate("ActualDate", mActualDate.EmptyIsMin);
        mTargetDate = 
            reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
        
        mStatusID = 	
			reader.GetInt32("StatusID");
            
        mStatusDescription =
            reader.GetString("StatusDescription");
        
        mPersonIsArchived = 
			reader.GetBoolean("PersonIsDeleted");
    }

    protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
    {
        // Finds the server copy of this competency by ID in the server Person's Competencies; null
        // when there is no server parent.
        return parentServerObject == null ? null : (parentServerObject as Person).Competencies.ItemByID(ID);
    }
    #endregion // Data Access
    #region Data Format Validation

    protected override void CheckSimpleRules()
    {
        // Checks uniqueness against the local parent collection before the base rules run.
        CheckUniqueCompetencyRule(Parent as PersonCompetenciesCollection);
        base.CheckSimpleRules();
    }

    protected override void CheckDelayedRules(
        BacchusBusinessBase serverState,
        BacchusBusinessBase parentServerState)
    {
        // Repeats the uniqueness check against the server Person's competency list, so the rule
        // also covers what is stored there.
        CheckUniqueCompetencyRule((parentServerState as Person).Competencies);
        base.CheckDelayedRules(serverState, parentServerState);
    }
    #endregion // Data Format Validation
    #region Data Access


    protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
    {
        // A delete sends only the base parameters; insert and modify also send the person, both
        // dates as DBValue and the status.
        if (updateType == BusinessBaseUpdateType.Delete)
            return base.GetParametersCollection(updateType);
        
        ArrayList arrList =
            new ArrayList(base.GetParametersCollection(updateType));
        
        arrList.Add(
            ConnectionFactory.GetParameter(
                "@PersonID",
                ParentID,
                -1, 
                DataProviders.Sql));
        
        arrList.Add(
            ConnectionFactory.GetParameter(
                "@ActualDate",
                mActualDate.DBValue));
        
        arrList.Add(
            ConnectionFactory.GetParameter(
                "@TargetDate",
                mTargetDate.DBValue));
        
        arrList.Add(
            ConnectionFactory.GetParameter(
                "@StatusID", 
                mStatusID,
                -1, 
                DataProviders.Sql));

        return (IDataParameter[])arrList.ToArray(typeof(System.Data.IDataParameter));
    }
    #endregion // Data Access
    #region Change Tracking

    protected override void ApplySecurity ()
    {
        base.ApplySecurity();
		
		mCanView = true;
    }
    #endregion // Change Tracking
    #region Business & Validation Rules

    /// <summary>
    /// The same rule name is asserted in both branches so a duplicate that is later resolved is
    /// cleared; for example, ID 42 gives "Competency42NotUnique", which keeps each competency's
    /// rule separate. It is reported against Title.
    /// </summary>
    private void CheckUniqueCompetencyRule(PersonCompetenciesCollection competencies)
    {
        if (competencies.IsDuplicateCompetency(this))
        {
            this.BrokenRules.Assert(
                string.Format("Competency{0}NotUnique", ID), 
                Strings.GetResourceString("SDuplicatePersonCompetency"),
                "Title",
                true);
        }
        else
        {
            this.BrokenRules.Assert(
                string.Format("Competency{0}NotUnique", ID), 
                Strings.GetResourceString("SDuplicatePersonCompetency"),
                "Title",
                false);
        }
    }
    #endregion // Business & Validation Rules

    private void CopyFromExisting(CompetencyBase existing)
    {
        // Because of the override below, this call reads values from existing into this object.
        this.CopyValuesTo(existing);

		if (existing is ISupportRequirements)
		{
	        // Only sources that expose requirements contribute them; others copy values only.
	        mRequirements.Add(((ISupportRequirements)existing).BaseRequirements);
		}
    }

    /// <summary>
    /// Assigns this object's fields from dbObj. When dbObj is not a PersonCompetency, only the base
    /// part is copied. Dates travel as formatted text.
    /// </summary>
    protected override void CopyValuesTo(BacchusBusinessBase dbObj)
    {
        base.CopyValuesTo(dbObj);
        
        PersonCompetency p = dbObj as PersonCompetency;
        
        if (p != null)
        {
            mActualDate.Text = p.ActualDate;
            mTargetDate.Text= p.TargetDate;
            mStatusID = p.StatusID;
            mStatusDescription = p.StatusDescription;
        }
    }

    public RequirementsCollectionBase BaseRequirements
    {
        get
        {
            return mRequirements;
        }
    }

    internal bool IsSameCompetency(PersonCompetency comp)
    {
        // Same when IDs match, or when both Title and LevelID match, so a different ID with the
        // same title and level still counts as a duplicate.
        return comp.ID == ID || 
               (comp.Title == mTitle && comp.LevelID == mLevelID);
    }
    
    public bool IsOverdue
    {
        get
        {
            // Overdue only when a target date is set, no actual date has been entered, and
            // DateUtilities.DateIsOverdue reports the target date as overdue.
            return 
                TargetDate != string.Empty &&
                !Completed && 
                DateUtilities.DateIsOverdue(mTargetDate.Date);
        }
    }

    public int OverdueReqtsCount
    {
        // Goes through Requirements, so reading this count can trigger a lazy load.
        get { return Requirements.OverdueReqtsCount; }
    }

    public ChangeDetailsList Changes
    {
        get 
        { 
            return mChanges;
        }
    }

    protected override SecurableObjectType ObjectType
    {
        get{ return SecurableObjectType.PersonCompetency;}
    }
    
    protected override ModuleKey Module
    {
        get { return ModuleKey.People; }
    }

    public override string FriendlyName
    {
        get
        {
            // For example, title "First Aid" with level description "Advanced" gives "First Aid -
            // Advanced".
            return string.Format("{0} - {1}", mTitle, mLevelDescription);
        }
    }
}
}
