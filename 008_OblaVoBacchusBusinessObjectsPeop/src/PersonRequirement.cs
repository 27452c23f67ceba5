/*
 * Represents one requirement inside a person's competency. It holds planned, scheduled and
 * completed dates, a link to a training event used as evidence, and data about automatic tracking.
 * Property setters act only on a real change, call MarkDirtyNotify, and (for completed date,
 * scheduled date and evidence) clear the autotracked title. Loading runs GetPersonRequirement,
 * then Fetch, then FetchViaColumnNames, which may run a second query for autotrack data. Before
 * saving, DoBeforeUpdate recomputes the Autotrack flag and GetParametersCollection adds this
 * type's columns for inserts and modifies. Uniqueness is checked against the local parent
 * collection and, in delayed rules, against the server copy of the parent competency.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using Observer;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// PersonRequirement (editable child object).<br/>
    /// This is a generated <see cref="PersonRequirement"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="PersonRequirementsCollection"/> collection.
    /// </remarks>
    [Serializable()]
    public class PersonRequirement : RequirementBase
    {


        #region Attributes

        /// <summary>
        /// Has no setter; it changes only when loaded from the reader or recomputed in
        /// DoBeforeUpdate.
        /// </summary>
        private bool mAutotrack;
        private string mComment = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, so the *DateTime properties
        /// return MinValue for unset dates.
        /// </summary>
        private SmartDate mPlannedDate = new SmartDate(true);
        private int mEvidenceID = -1;
        private string mEvidenceTitle = string.Empty;
        private SmartDate mScheduledDate = new SmartDate(true);
        private SmartDate mCompletedDate = new SmartDate(true);

        /// <summary>
        /// Filled only by FetchAutotrackInfo. The title is emptied whenever the completed date,
        /// scheduled date or evidence ID changes.
        /// </summary>
        private string mAutotrackedTitle = string.Empty;
        private SmartDate mAutotrackedDate = new SmartDate(true);
        private string mAcademyCourseURL = string.Empty;

        #endregion

        #region Properties

        [VisibilityAttribute(VisibilityTargets.DataTransferObject)]
        public string Comment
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
                    MarkDirtyNotify("Comment", mComment);
                }
            }
        }

        /// <summary>
        /// True when the formatted completed-date text is not empty.
        /// </summary>
        public bool Complete
        {
            get { return CompletedDate != string.Empty; }
        }


        /// <summary>
        /// The getter applies DateFormat to the SmartDate before reading Text, so the returned
        /// string follows that format. The setter compares and assigns through Text, so the given
        /// string is parsed by SmartDate.
        /// </summary>
        public string CompletedDate
        {
            get
            {
                DateFormat.ApplyFormat(mCompletedDate);
                return mCompletedDate.Text;
            }
            set
            {
                if (value != mCompletedDate.Text)
                {
                    mCompletedDate.Text = value;
                    MarkDirtyNotify("CompletedDate", mCompletedDate);
                    mAutotrackedTitle = string.Empty;
                }
            }
        }

        public bool PersonIsArchived
        {
            // Reads the flag from the PersonCompetency that owns this requirement's parent
            // collection.
            get { return (this.ParentCollection.Parent as PersonCompetency).PersonIsArchived; }
        }
        [VisibilityAttribute(VisibilityTargets.DataTransferObject)]
        public DateTime CompletedDateTime
        {
            get { return mCompletedDate.Date; }
        }
        public bool IsCompleted
        {
            get { return !mCompletedDate.IsEmpty; }
        }

        /// <summary>
        /// The value -1 means no evidence: ClearEvidence tests for greater than -1, and
        /// DoBeforeUpdate treats -1 as having none.
        /// </summary>
        public int EvidenceID
        {
            get { return mEvidenceID; }
            set
            {
                if (value != mEvidenceID)
                {
                    mEvidenceID = value;
                    MarkDirtyNotify("EvidenceID", mEvidenceID);
                    mAutotrackedTitle = string.Empty;
                }
            }
        }
        [VisibilityAttribute(VisibilityTargets.DataTransferObject)]
        [SystemKeyFieldAttribute("EvidenceID")]
        public string EvidenceTitle
        {
            get { return mEvidenceTitle; }
        }
        /// <summary>
        /// The title and dates are written straight to the fields without a notification. The
        /// scheduled date is copied only when the event's ScheduledDate text is not blank, while
        /// the completed date is always copied. EvidenceID is set last through its property, so the
        /// object is marked dirty and the autotracked title cleared only when the event ID differs
        /// from the current one.
        /// </summary>
        public void SetEvidence(PersonTrainingEvent evidence)
        {
            mEvidenceTitle = evidence.Title;
            if (evidence.ScheduledDate.Trim().Length > 0)
                mScheduledDate.Date = evidence.ScheduledDateTime;
            mCompletedDate.Date = evidence.CompletedDateTime;
            EvidenceID = evidence.ID;
        }
        /// <summary>
        /// Does nothing when no evidence is linked. Otherwise it blanks the scheduled date,
        /// completed date and title, then sets EvidenceID to -1 through the property, which marks
        /// the object dirty.
        /// </summary>
        public void ClearEvidence()
        {
            if (this.EvidenceID > -1)
            {
                mScheduledDate.Text = "";
                mCompletedDate.Text = "";
                mEvidenceTitle = "";
                EvidenceID = -1;
            }
        }

        public bool Planned
        {
            // A completed requirement is never counted as planned, even when it has a planned
            // date.
            get { return !Complete && PlannedDate != string.Empty; }
        }


        /// <summary>
        /// Unlike CompletedDate and ScheduledDate, changing this leaves the autotracked title as it
        /// is.
        /// </summary>
        public string PlannedDate
        {
            get
            {
                DateFormat.ApplyFormat(mPlannedDate);
                return mPlannedDate.Text;
            }
            set
            {
                if (value != mPlannedDate.Text)
                {
                    mPlannedDate.Text = value;
                    MarkDirtyNotify("PlannedDate", mPlannedDate);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.DataTransferObject)]
        public DateTime PlannedDateTime
        {
            get { return mPlannedDate.Date; }
        }

        public string ScheduledDate
        {
            get
            {
                DateFormat.ApplyFormat(mScheduledDate);
                return mScheduledDate.Text;
            }
            set
            {
                if (value != mScheduledDate.Text)
                {
                    mScheduledDate.Text = value;
                    MarkDirtyNotify("ScheduledDate", mScheduledDate);
                    mAutotrackedTitle = string.Empty;
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.DataTransferObject, Internal = true)]
        public bool Autotrack
        {
            get { return mAutotrack; }
        }

        [VisibilityAttribute(VisibilityTargets.DataTransferObject)]
        public DateTime ScheduledDateTime
        {
            get { return mScheduledDate.Date; }
        }

        public string AutotrackedDate
        {
            get
            {
                DateFormat.ApplyFormat(mAutotrackedDate);
                return mAutotrackedDate.Text;
            }
        }
        public string AutotrackedTitle
        {
            get { return mAutotrackedTitle; }
        }
        
        /// <summary>
        /// Falls back to the autotracked date when no scheduled date is set, since an empty
        /// scheduled date reads as MinValue. When both are unset the result is MinValue.
        /// </summary>
        public DateTime ScheduledAutoTrackDateTime
        {
            get
            {
                DateTime scheduledAutoTrackTime = ScheduledDateTime;
                if (scheduledAutoTrackTime == DateTime.MinValue)
                {
                    scheduledAutoTrackTime = mAutotrackedDate.Date;
                }
                return scheduledAutoTrackTime;
            }
        }

        public string ScheduledAutoTrackDate
        {
            get
            {
                // Wraps the value in a SmartDate with emptyIsMin true, so MinValue formats as
                // empty text instead of a date.
                SmartDate scheduledAutoTrackDate = new SmartDate(this.ScheduledAutoTrackDateTime, true);
                DateFormat.ApplyFormat(scheduledAutoTrackDate);
                return scheduledAutoTrackDate.Text;
            }
        }

        /// <summary>
        /// Goes through PersonRequirementsCollection.Remove, so removing this way also sends the
        /// RequirementRemoved notification.
        /// </summary>
        public void RemoveFromCollection()
        {
            if (Parent != null)
                (Parent as PersonRequirementsCollection).Remove(this);
        }
        public virtual string AcademyCourseURL
        {
            get { return mAcademyCourseURL; }
            set
            {
                if (value != mAcademyCourseURL)
                {
                    mAcademyCourseURL = value;
                    MarkDirtyNotify("AcademyCourseURL", mAcademyCourseURL);
                }
            }
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Every other constructor chains to this one, so each instance is a child object and is
        /// registered before any ID or template data is set.
        /// </summary>
        private PersonRequirement() : base()
        {
            /* require use of factory methods */
            MarkAsChild();
            RegisterToObjects();
        }
        private PersonRequirement(int ID) : this()
        {
            SetID(ID);
        }
        /// <summary>
        /// Takes a new ID from Session2.NewID, then copies the template's ID and title into the
        /// base fields.
        /// </summary>
        private PersonRequirement(TrainingEventTemplate template)
            : this(Session2.NewID)
        {
            mEventTemplateID = template.ID;
            mTitle = template.Title;
        }

        internal static PersonRequirement NewPersonRequirement()
        {
            return new PersonRequirement(Session2.NewID);
        }
        /// <summary>
        /// CopyValuesTo copies from its argument into this object, so the new item, which has its
        /// own fresh ID, takes its values from existing.
        /// </summary>
        internal static PersonRequirement NewPersonRequirement(RequirementBase existing)
        {
            PersonRequirement item = new PersonRequirement(Session2.NewID);
            item.CopyValuesTo(existing);
            return item;
        }
        internal static PersonRequirement NewPersonRequirement(TrainingEventTemplate template)
        {
            return new PersonRequirement(template);
        }
        /// <summary>
        /// Uses the parameterless constructor, so no Session2.NewID is drawn; the data comes from
        /// the reader's current row.
        /// </summary>
        internal static PersonRequirement GetPersonRequirement(SafeDataReader reader)
        {
            PersonRequirement item = new PersonRequirement();
            item.Fetch(reader, true);
            return item;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Looks up the item with this ID in the server copy of the parent competency's
        /// requirements. Returns null when there is no server parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject == null)
                return null;
            PersonCompetency parent = parentServerObject as PersonCompetency;
            return parent.Requirements.ItemByID(this.ID);
        }

        /// <summary>
        /// Populates a <see cref="BacchusBusinessBase"/> object
        /// from the given <see cref="SafeDataReader"/>.
        /// </summary>
        /// <param name="reader">A <see cref="SafeDataReader"/> object, positioned at the row of data to retrieve.</param>
        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            // Reads the base columns first, then this type's columns.
            base.FetchViaColumnNames(reader);
            mComment = reader.GetString("Comment");
            mPlannedDate = reader.GetSmartDate("PlannedDate", mPlannedDate.EmptyIsMin);
            mEvidenceID = reader.GetInt32("EvidenceID");
            mEvidenceTitle = reader.GetString("EvidenceTitle");
            mScheduledDate = reader.GetSmartDate("ScheduledDate", mPlannedDate.EmptyIsMin);
            mCompletedDate = reader.GetSmartDate("CompletedDate", mCompletedDate.EmptyIsMin);
            mAutotrack = reader.GetBoolean("Autotrack");
            mAcademyCourseURL = reader.GetString("AcademyCourseURL");
            // The extra autotrack query runs only for rows that track automatically and have no
            // completed date, costing one more database round trip per such row.
            if (mAutotrack && this.mCompletedDate.IsEmpty)
                this.FetchAutotrackInfo();
        }
        /// <summary>
        /// Only the first row is read. If no row comes back, the autotracked title and date keep
        /// their current values.
        /// </summary>
        private void FetchAutotrackInfo()
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {

                    AdoHelper adoHelper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader
                        = new SafeDataReader(
                            adoHelper.ExecuteReader(conn, 
                            "SelectPersonRequirementAutotrackInfo", ID)))
                    {
                        try
                        {
                            if (reader.Read())
                            {
                                this.mAutotrackedTitle = reader.GetString("Title");
                                this.mAutotrackedDate = reader.GetSmartDate("ScheduledDate", true);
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
                    conn.Close();
                }
            }
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Recomputed before the base update runs, so the saved @Autotrack matches the current
            // state. For example, with a template ID of 5, no completed date and EvidenceID -1 it
            // is true; linking evidence or completing the requirement makes it false.
            mAutotrack = (this.mEventTemplateID > -1) && (this.mCompletedDate.IsEmpty)
                && this.mEvidenceID == -1;
            base.DoBeforeUpdate(args);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            IDataParameter[] pcoll = base.GetParametersCollection(updateType);
            // Only inserts and modifies get the extra columns; any other update type uses the base
            // parameters unchanged.
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {
                ArrayList parameterColl = new ArrayList(pcoll);

                // ParentID is sent as the competency ID, because the owning object is a
                // PersonCompetency.
                parameterColl.Add(ConnectionFactory.GetParameter("@CompetencyID", ParentID, -1, "Sql"));
                parameterColl.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty, "Sql"));
                parameterColl.Add(ConnectionFactory.GetParameter("@PlannedDate", mPlannedDate.DBValue, null, "Sql"));
                parameterColl.Add(ConnectionFactory.GetParameter("@EvidenceID", mEvidenceID, -1, "Sql"));
                parameterColl.Add(ConnectionFactory.GetParameter("@ScheduledDate", mScheduledDate.DBValue, null, "Sql"));
                parameterColl.Add(ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue, null, "Sql"));
                parameterColl.Add(ConnectionFactory.GetParameter("@Autotrack", mAutotrack, null, "Sql"));

                parameterColl.Add(ConnectionFactory.GetParameter("@AcademyCourseURL", mAcademyCourseURL, string.Empty, "Sql"));

                return parameterColl.ToArray(typeof(IDataParameter)) as IDataParameter[];
            }
            else
                return pcoll;
        }

        #endregion

        #region Rules

        protected override void ApplySecurity()
        {
            base.ApplySecurity();// set general security
            // Set after the base call so it overrides whatever the general security gave for
            // viewing.
            mCanView = true;
        }

        protected override void CheckSimpleRules()
        {
            base.CheckSimpleRules();// check RequirementBase regardless of CheckRules
            // Checks uniqueness only within the local parent collection.
            CheckUniqueRequirementRule(Parent as PersonRequirementsCollection);
        }

        protected override void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
        {
            base.CheckDelayedRules(serverState, parentServerState);
            // The server-side check runs only when the server parent state exists and its ID is
            // non-negative.
            if (parentServerState != null && parentServerState.ID > -1)
            {
                CheckUniqueRequirementRule((parentServerState as PersonCompetency).Requirements);
            }
        }
        private void CheckUniqueRequirementRule(PersonRequirementsCollection collection)
        {
            // Marks the Title property with the RequirmentNotUnique broken rule when the
            // collection reports a duplicate.
            if (collection.IsDuplicateRequirement(this))
                BrokenRules.Assert("RequirmentNotUnique", Strings.GetResourceString("SPersonRequirementNotUnique"), "Title", true);
        }
        #endregion
        #region Copy

        public void CopyFrom(PersonRequirement requirement)
        {
            CopyValuesTo(requirement);
        }


        /// <summary>
        /// Copies from dbObj into this object. The base fields are always copied, but the
        /// person-specific fields only when dbObj is a PersonRequirement. Dates are assigned
        /// through .Date, so this object's own SmartDate instances are kept. Autotrack and
        /// autotracked values are not copied.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);

            PersonRequirement dbPerson = dbObj as PersonRequirement;
            if (dbPerson != null)
            {
                mComment = dbPerson.Comment;
                mPlannedDate.Date = dbPerson.mPlannedDate.Date;
                mEvidenceID = dbPerson.EvidenceID;
                mEvidenceTitle = dbPerson.EvidenceTitle;
                mScheduledDate.Date = dbPerson.mScheduledDate.Date;
                mCompletedDate.Date = dbPerson.mCompletedDate.Date;
                this.mAcademyCourseURL = dbPerson.AcademyCourseURL;

            }
        }


        #endregion


        internal bool IsSameRequirement(PersonRequirement reqt)
        {
            // Any one of three matches is enough: same ID, the same template ID when that ID is
            // not -1, or the same title. For example, two requirements with different IDs and
            // template ID -1 but equal titles count as the same.
            return reqt.ID == ID ||
                (reqt.EventTemplateID != -1 &&
                reqt.EventTemplateID == mEventTemplateID)
                || reqt.Title == this.mTitle;
        }

        /// <summary>
        /// Sends a notification to any parent collection (generally <see cref="PersonRequirementsCollection"/>)
        /// that a PersonRequirement has been removed.
        /// </summary>
        internal void NotifyRemoved()
        {
            NotifyEvent("RequirementRemoved", this);
        }
        
        public Person FindPerson()
        {
            // Walks from this requirement to its collection, then to the PersonCompetency, that
            // competency's collection, and finally the Person. If any link is missing or of
            // another type, the result is null.
            Person parentPerson = null;
            if (ParentCollection != null)
            {
                PersonCompetency parentCompetency = ParentCollection.Parent as PersonCompetency;
                if (parentCompetency != null)
                    if (parentCompetency.ParentCollection != null)
                        parentPerson = parentCompetency.ParentCollection.Parent as Person;
            }
            return parentPerson;
        }

        internal bool IsOverdue
        {
            get
            {
                // True only when a planned date is set, the requirement is not complete, and
                // DateIsOverdue reports the planned date as overdue.
                return
                    !(this.mPlannedDate.IsEmpty ||
                    this.Complete ||
                    !Utilities.DateUtilities.DateIsOverdue(this.mPlannedDate.Date));
            }
        }
    }
}
