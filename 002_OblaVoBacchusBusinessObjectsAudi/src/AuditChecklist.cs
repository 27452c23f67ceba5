/*
 * Holds one audit checklist as a child business object: its title, description, completion details
 * and its collection of questions, which the score, status and finding lookups all read. New
 * instances come from the static factories in four ways: blank, copied from another checklist,
 * built from a template object, or created through the session by template ID, which routes into
 * DataPortal_Create. Stored instances are rebuilt from a data reader by Fetch, which then loads
 * the questions. Saving flows through the base-class overrides, which validate the rules, fill
 * server defaults, build the SQL parameters and then update the question collection. Most Audit*
 * properties walk up the parent collection to the owning audit and return empty values when the
 * checklist is detached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{

    /// <summary>
    /// Serializable child object; every constructor path marks it as a child and gives it a fresh
    /// session ID before any data is applied.
    /// </summary>
    [Serializable]
    public class AuditChecklist : BacchusBusinessBase
    {
        /// <summary>
        /// Upper bounds checked in CheckSimpleRules against the trimmed text, so surrounding spaces
        /// do not count toward the limit.
        /// </summary>
        private const int TitleLength = 2000;
        private const int DescriptionLength = 2000;

        private string mTitle = "";
        private string mDescription = "";
        /// <summary>
        /// -1 stands for "no person"; Completed, the rules and the SQL parameters all test against
        /// this value.
        /// </summary>
        private int mCreatedByPersonID = -1;
        private int mCompletedByPersonID = -1;
        private string mCompletedByPersonName = string.Empty;
        /// <summary>
        /// Starts as an empty SmartDate, so a new checklist is not Completed until a date is set.
        /// </summary>
        private SmartDate mCompletedDate = new SmartDate(true);

        /// <summary>
        /// Created eagerly so the copy and template constructors can add questions straight away;
        /// Fetch replaces it with the stored questions.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private AuditChecklistQuestionsCollection mAuditChecklistQuestionsCollection = AuditChecklistQuestionsCollection.NewAuditChecklistQuestionsCollection();

        /// <summary>
        /// Private constructor shared by the others through this(); the copy and template
        /// constructors run it first, so the ID is set before any content is copied.
        /// </summary>
        private AuditChecklist()
        {
            MarkAsChild();
            SetID(Session2.NewID);
            RegisterToObjects();
        }

        private AuditChecklist(AuditChecklist existing)
            : this()
        {
            CopyFromExisting(existing);
        }

        private AuditChecklist(AuditChecklistTemplate template)
            : this()
        {
            ApplyTemplate(template);
        }

        public int AuditID
        {
            get { return ParentID; }
        }

        #region Business Properties

        [VisibilityAttribute(VisibilityTargets.None)]
        public string Title
        {
            get
            { return mTitle; }
            set
            {
                // Only a real change marks the object dirty and notifies, so assigning the same
                // title again does not create a pending update.
                if (value != mTitle)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.None)]
        public string Description
        {
            get
            { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    MarkDirtyNotify("Description", mDescription);
                }
            }
        }

        public int CreatedByPersonID
        {
            get
            { return mCreatedByPersonID; }
        }

        public int CompletedByPersonID
        {
            get
            { return mCompletedByPersonID; }
            set
            {
                if (value != mCompletedByPersonID)
                {
                    mCompletedByPersonID = value;
                    MarkDirtyNotify("CompletedByPersonID", mCompletedByPersonID);
                }
            }
        }

        public bool Completed
        {
            // Both parts must hold: a set date and a person ID of 0 or more; for example, a date
            // with CompletedByPersonID -1 still reads as not completed.
            get { return !mCompletedDate.IsEmpty & mCompletedByPersonID > -1; }
        }

        /// <summary>
        /// The setter does not mark the object dirty, and the name is never sent as a parameter;
        /// Fetch fills it and the ID is what gets saved.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.None)]
        [SystemKeyField("CompletedByPersonID")]
        public string CompletedByPersonName
        {
            get { return mCompletedByPersonName; }
            set { mCompletedByPersonName = value; }
        }

        public string CompletedDate
        {
            get
            {
                // The display format is applied to the date each time before the text is read, so
                // the string follows the current date format.
                DateFormat.ApplyFormat(mCompletedDate);
                return mCompletedDate.Text;
            }
            set
            {
                // The comparison is on the formatted text, so a value that formats the same as the
                // current date is ignored.
                if (value != mCompletedDate.Text)
                {
                    mCompletedDate.Text = value;
                    MarkDirtyNotify("CompletedDate", mCompletedDate);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.None)]
        public DateTime CompletedDateTime
        {
            get
            { return mCompletedDate.Date; }
        }
        [VisibilityAttribute(VisibilityTargets.None)]
        public AuditChecklistQuestionsCollection AuditChecklistQuestionsCollection
        {
            get
            {
                // If the field is null, the questions are loaded from the data layer for this
                // checklist, and the checklist is registered with the new collection.
                if (mAuditChecklistQuestionsCollection == null)
                {
                    mAuditChecklistQuestionsCollection = AuditChecklistQuestionsCollection.GetAuditChecklistQuestionsCollection(this);
                    mAuditChecklistQuestionsCollection.Register(this);
                }
                return mAuditChecklistQuestionsCollection;
            }
        }
        /// <summary>
        /// Finds the owning audit through the parent checklists collection; returns null when the
        /// checklist has no parent.
        /// </summary>
        public Audit GetParentAudit()
        {
            if (Parent != null)
            {
                AuditChecklistsCollection parentCollection = Parent as AuditChecklistsCollection;
                return parentCollection.GetParentAudit();
            }
            return null;
        }

        /// <summary>
        /// Does nothing for a detached checklist; otherwise the parent collection removes it.
        /// </summary>
        public void RemoveFromCollection()
        {
            if (Parent != null)
            {
                AuditChecklistsCollection parentCollection = Parent as AuditChecklistsCollection;
                parentCollection.Remove(this);
            }
        }

        public bool ContainsPredefinedResponseQuestions
        {
            // Reads the field directly rather than the lazy property, so a null collection gives
            // false instead of triggering a load.
            get { return mAuditChecklistQuestionsCollection != null && mAuditChecklistQuestionsCollection.ContainsPredefinedResponseQuestion; }
        }

        /// <summary>
        /// Indicates whether a finding of the given type exists which was raised from the question
        /// with the given id.
        /// </summary>
        internal bool FindingRaisedFromQuestionExists(int questionID, AuditFindingType type)
        {
            // A detached checklist has no audit to search, so the answer is false.
            Audit parentAudit = GetParentAudit();
            return parentAudit != null && parentAudit.FindingExistsRaisedFromQuestion(questionID, type);
        }

        /// <summary>
        /// Indicates whether a finding exists, not necesserily for a specific type, which was raised from the question
        /// with the given id.
        /// To look for one of a specific type, use the overload.
        /// </summary>
        internal bool FindingRaisedFromQuestionExists(int questionID)
        {
            // Same as the typed overload but without a type filter; false when detached.
            Audit parentAudit = GetParentAudit();
            return parentAudit != null && parentAudit.FindingExistsRaisedFromQuestion(questionID);
        }

        /// <summary>
        /// Indicates whether a finding exists which was raised from the given checklist and the
        /// optional findingFilter is true for its type
        /// </summary>
        /// <param name="findingFilter">Fucntion used to filter the type of findings considered for determining result, can be null to consider any finding.</param>
        /// <returns>If exists returns true, otherwise false</returns>
        public bool FindingRaisedFromChecklistExists(Func<IFinding, bool> findingFilter)
        {
            // Passes the IDs of every question in this checklist, categories included, to the
            // audit together with the filter.
            Audit parentAudit = GetParentAudit();
            return parentAudit != null 
                && parentAudit.FindingExistsRaisedFromQuestion(
                mAuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>().Select(q => q.ID).ToList(), findingFilter );
        }

        /// <summary>
        /// Quetions and assesment. 
        /// Uses assessment percentage and total question score to give the score a sense of context.
        /// </summary>
        public string TotalScoreAndPercentageDisplay
        {
            get
            {
                // An empty collection also passes All, so a checklist with no questions shows
                // "N/A". Example: two applicable questions of score 5 each, awarded 3 and
                // unscored, give "3/10 (30%)".
                if (AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>().All(p => p.NotApplicable || p.IsCategory))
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

        /// <summary>
        /// Quetions and assesment. 
        /// </summary>
        private string TotalScoreDisplay
        {
            get
            {
                // Returns "N/A" when every question is not applicable or a category, so the score
                // values below are not shown.
                if (AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>().All(p => p.NotApplicable || p.IsCategory))
                {
                    return "N/A";
                }

                // Read once because each AvailableScore call sums the collection again.
                var availableScore = AvailableScore;
                if (availableScore > 0)
                {
                    // With nothing available to score, only the awarded total is shown, without a
                    // denominator.
                    return string.Format("{0}/{1}", ActualScore, availableScore);
                }

                return ActualScore.ToString();
            }
        }

        /// <summary>
        /// Percentage of score returned, formatted for display. 
        /// </summary>
        private string PercentageScoreDisplay
        {
            get
            {
                // Returns "N/A" when every question is not applicable or a category, matching the
                // two display properties above.
                if (AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>().All(p => p.NotApplicable || p.IsCategory))
                {
                    return "N/A";
                }

                // A zero available score would make a percentage meaningless, so "N/A" is returned
                // instead.
                if (AvailableScore > 0)
                {
                    return string.Format("{0}%", ScorePercentage);
                }

                return "N/A";
            }
        }

        /// <summary>
        /// Actual score that has been awarded.
        /// </summary>
        internal int ActualScore
        {
            get
            {
                // Questions with ActualScore -1 count as 0, so unanswered questions never lower
                // the total; categories and not-applicable questions are skipped.
                return AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>()
                    .Where(q => !q.IsCategory && !q.NotApplicable).Sum(q => q.ActualScore > -1 ? q.ActualScore : 0);
            }
        }

        /// <summary>
        /// Available score for questions on this checklist that are applicable, and are not categories.
        /// </summary>
        internal int AvailableScore
        {
            get
            {
                // Sums Score over applicable, non-category questions; this is the denominator for
                // the percentage and the display.
                return AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>()
                    .Where(question => !question.IsCategory && !question.NotApplicable).Sum(question => question.Score);
            }
        }        

        /// <summary>
        /// Available score for questions on this checklist.
        /// </summary>
        public int AllAvailableScore
        {
            get
            {
                // Unlike AvailableScore, not-applicable questions are included; only categories
                // are excluded.
                return AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>()
                    .Where(question => !question.IsCategory).Sum(question => question.Score);
            }
        }

        /// <summary>
        /// Score as percentage of available. Rounded down to the nearest whole number.
        /// </summary>
        private int ScorePercentage
        {
            get
            {
                var scorePercentage = 0;
                if (AvailableScore > 0)
                {
                    // Float division, then a cast that truncates: actual 2 of available 3 gives
                    // 66.67, shown as 66.
                    scorePercentage = (int)((float)ActualScore / AvailableScore * 100);
                }

                return scorePercentage;
            }
        }

        /// <summary>
        /// Indicates whether the score for this checklist is still a runnning calculation
        /// It will be deemed as a running total until all the questions been assessed*
        /// 
        /// </summary>
        public bool IsScoreARunningTotal
        {
            get
            {
                // The result is true whenever the checklist is not Completed, whether or not the
                // scores are mixed, and false once it is completed.
                if (HasMixedAvailableScoresUsage && !Completed)
                {
                    //Since the checklist has mixed available score usage, if i have not been apportioned 
                    //any score i cannot promise that i will not be apportioning any.
                    return true;
                }

                if (!Completed)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// This and the Audit* properties below resolve the parent audit on every read, and each
        /// returns an empty string, or false, when the checklist is detached.
        /// </summary>
        public string AuditActualDuration
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ActualDisplayDuration : string.Empty;
            }
        }

        public string AuditActualEnd
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ActualEndDate : string.Empty;
            }
        }

        public string AuditActualStart
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ActualStartDate : string.Empty;
            }
        }

        public string AuditCategory
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.AuditCategoryDescription : string.Empty;
            }
        }

        public string AuditClosed
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ClosedDate : string.Empty;
            }
        }

        public string AuditLeadAuditor
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.LeadAuditor : string.Empty;
            }
        }

        public string AuditNumber
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.Number : string.Empty;
            }
        }

        public string AuditOverview
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.Overview : string.Empty;
            }
        }

        public string AuditPrimaryScopeItem
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.MainScopeItem : string.Empty;
            }
        }

        public bool AuditScheduleConfirmed
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null && parent.ScheduleConfirmed;
            }
        }

        public string AuditScheduledDuration
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ScheduledDisplayDuration : string.Empty;
            }
        }

        public string AuditScheduledEnd
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ScheduledEndDate : string.Empty;
            }
        }

        public string AuditScheduledStart
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.ScheduledStartDate : string.Empty;
            }
        }

        public string AuditStatus
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.StatusName : string.Empty;
            }
        }

        public string AuditTitle
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.Title : string.Empty;
            }
        }

        public string AuditUserDefinedField1
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.UserDefinedField1Description : string.Empty;
            }
        }

        public string AuditUserDefinedField2
        {
            get
            {
                var parent = GetParentAudit();
                return parent != null ? parent.UserDefinedField2Description : string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Copies only the title, description and questions; the creator, completion fields and ID
        /// are not taken from the source.
        /// </summary>
        private void CopyFromExisting(AuditChecklist existing)
        {
            mTitle = existing.Title;
            mDescription = existing.Description;
            // The source's question collection is handed to the Add overload of this checklist's
            // collection.
            mAuditChecklistQuestionsCollection.Add(existing.AuditChecklistQuestionsCollection);
        }

        /// <summary>
        /// Takes the title, description and template questions; the ID assigned by the constructor
        /// is kept.
        /// </summary>
        private void ApplyTemplate(AuditChecklistTemplate template)
        {
            mTitle = template.Title;
            mDescription = template.Description;
            mAuditChecklistQuestionsCollection.Add(template.AuditChecklistTemplateQuestionsCollection);
        }

        #region Factory Methods

        /// <summary>
        /// Factories for the in-memory cases: blank, copied from a checklist, or built from a
        /// template object.
        /// </summary>
        internal static AuditChecklist NewAuditChecklist()
        {
            return new AuditChecklist();
        }

        internal static AuditChecklist NewAuditChecklist(AuditChecklist existing)
        {
            return new AuditChecklist(existing);
        }

        internal static AuditChecklist NewAuditChecklist(AuditChecklistTemplate template)
        {
            return new AuditChecklist(template);
        }

        internal static AuditChecklist NewAuditChecklist(int auditChecklistTemplateID)
        {
            // Goes through the session with a fresh ID and the template ID; DataPortal_Create
            // picks up the TemplateCriteria and applies the template.
            return Session2.Instance().NewObject(new TemplateCriteria(Session2.NewID, auditChecklistTemplateID)) as AuditChecklist;
        }

        /// <summary>
        /// Builds a checklist from the current reader row; the reader must already be positioned on
        /// that row.
        /// </summary>
        internal static AuditChecklist GetAuditChecklist(SafeDataReader reader)
        {
            AuditChecklist retAuditChecklist = new AuditChecklist();
            retAuditChecklist.Fetch(reader);
            return retAuditChecklist;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Carries only the checklist ID; NewCriteria and the non-template path of
        /// DataPortal_Create use it.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(AuditChecklist))
            {
                mID = ID;
            }
        }
        #endregion

        #region DataPortal Methods

        protected override void DataPortal_Create(object criteria)
        {
            // TemplateCriteria derives from Criteria, so it must be tested first; the else branch
            // casts plain Criteria.
            if (criteria is TemplateCriteria)
            {
                TemplateCriteria crit = criteria as TemplateCriteria;
                // A negative template ID falls back to template 1; for example,
                // NewAuditChecklist(-1) loads template 1.
                int templateID = crit.mTemplateID < 0 ? 1 : crit.mTemplateID;
                AuditChecklistTemplate source = AuditChecklistTemplate.GetServerAuditChecklistTemplate(templateID);
                // The template is applied only when it exists and has a positive ID; otherwise the
                // checklist stays blank.
                if (source != null && source.ID > 0)
                {
                    ApplyTemplate(source);
                }
                // The ID from the criteria replaces the one the constructor assigned, and the same
                // value is also stored in mOID.
                SetID(crit.mID);
// ReSharper disable once PossibleNullReferenceException
                mOID = ID;
            }
            else
            {
                Criteria crit = (Criteria)criteria;
                SetID(crit.mID);
// ReSharper disable once PossibleNullReferenceException
                mOID = ID;
            }
        }

        /// <summary>
        /// Adds the template ID to the base criteria; the default -1 maps to template 1 in
        /// DataPortal_Create.
        /// </summary>
        [Serializable()]
        private class TemplateCriteria : Criteria
        {
            public int mTemplateID = -1;

            public TemplateCriteria(int ID, int templateID)
                : base(ID)
            {
                mTemplateID = templateID;
            }
        }
        #endregion

        #region Data Access - Fetch

        private void Fetch(SafeDataReader reader)
        {
            // Copies one database row into the fields; the AuditID column becomes the parent ID
            // that AuditID returns.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("AuditID"));
            mTitle = reader.GetString("Title");
            mDescription = reader.GetString("Description");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCompletedByPersonName = reader.GetString("CompletedByPersonName");
            mCompletedByPersonID = reader.GetInt32("CompletedByPersonID");
            mCompletedDate = reader.GetSmartDate("CompletedDate");
            // Reads 8 bytes of the Version column into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // The checklist is marked as stored before its questions are loaded and it is
            // registered again, so loading does not leave it looking new.
            MarkOld();
            mAuditChecklistQuestionsCollection = AuditChecklistQuestionsCollection.GetAuditChecklistQuestionsCollection(this);
            RegisterToObjects();
        }

        #endregion

        #region Data Access - Update

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Before the base delete, a stored procedure runs in the same transaction; each row it
            // returns carries an incident ID in its first column.
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(args.Transaction, "DisassociateChecklistQuestionsFromIncident", new object[] { ID })))
            {
                while (reader.Read())
                {
                    // Each returned incident is recorded in UpdatedList with type name "Incident".
                    UpdatedObject incident = new UpdatedObject();
                    incident.TypeName = "Incident";
                    incident.ID = reader.GetInt32(0);
                    UpdatedList.Add(incident);
                }
            }
            base.DoDeleteUpdate(helper, args);
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Questions are saved only when a collection exists; the checklist itself is passed as
            // the owner along with the update arguments.
            if (mAuditChecklistQuestionsCollection != null)
            {
                mAuditChecklistQuestionsCollection.Update(this, args);
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the matching checklist by ID in the server-side parent audit; returns null
            // when there is no parent server object.
            return parentServerObject == null ? null : (parentServerObject as Audit).AuditChecklistsCollection.ItemByID(ID);
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values flow from the given object into this instance; a parameter of another type is
            // ignored.
            AuditChecklist businessObj = dbObj as AuditChecklist;
            if (businessObj != null)
            {
                mTitle = businessObj.Title;
                mDescription = businessObj.Description;
                mCompletedByPersonID = businessObj.CompletedByPersonID;
                mCompletedByPersonName = businessObj.CompletedByPersonName;
                // Uses the property rather than the field, so a changed date text marks this
                // object dirty.
                CompletedDate = businessObj.CompletedDate;
            }
        }

        #endregion

        protected override void CheckSimpleRules()
        {
            // Rule keys are prefixed with the checklist ID so that rules from different checklists
            // do not share a key.
            BrokenRules.Assert(ID + "TitleSpecified",
                "You must provide a Title for the Checklist", "Title", mTitle.Trim().Length == 0);
            BrokenRules.Assert(ID + "TitleLengthExceeded",
                string.Format("The Title field has exceeded the maximum length of {0}", TitleLength),
                "Title", (mTitle.Trim().Length > TitleLength));
            BrokenRules.Assert(ID + "DescriptionLengthExceeded",
                string.Format("The Description field has exceeded the maximum length of {0}", DescriptionLength),
                "Description", (mDescription.Trim().Length > DescriptionLength));
            // The completed date and the completed-by person must be set together; for example, a
            // person ID of 7 with no date breaks the CompletedDateRequired rule.
            if (string.IsNullOrEmpty(CompletedDate) && mCompletedByPersonID != -1)
            {
                BrokenRules.Assert(ID + "CompletedDateRequired", 
                    "Where completed by is completed: Completed on is required", "CompletedDate", true);
            }

            if (!string.IsNullOrEmpty(CompletedDate) && mCompletedByPersonID == -1)
            {
                BrokenRules.Assert(ID + "CompletedByPersonRequired", 
                    "Where completed on is completed: Completed by is required", "CompletedByPersonID", true);
            }

            // Checklists that mix scored and zero-score applicable questions are invalid; see
            // HasMixedAvailableScoresUsage.
            BrokenRules.Assert(ID + "MixedAvailableScoreUsage", Strings.GetResourceString("SChecklistHasMixedAvailableScoreUsage"),
                               "Checklist", HasMixedAvailableScoresUsage);
            
            base.CheckSimpleRules();
        }

        /// <summary>
        /// True when among the applicable, non-category questions at least one scores above 0 and
        /// another scores 0; for example, scores 5 and 0 are mixed, and 5 and 3 are not.
        /// </summary>
        public bool HasMixedAvailableScoresUsage
        {
            get
            {
                var questions = mAuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>();
                return questions.Any(q => q.Score > 0 && !q.IsCategory && !q.NotApplicable) &&
                    questions.Any(q => q.Score == 0 && !q.IsCategory && !q.NotApplicable);
            }
        }

        protected override void AssignServerDefaults()
        {
            // The current user is recorded as creator only when no creator is set, so saving a
            // fetched checklist keeps its creator.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }

// ReSharper disable SuggestBaseTypeForParameter
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
// ReSharper restore SuggestBaseTypeForParameter
        {
            // Delete is handled by the base class; insert and modify build their parameter lists
            // here.
            if (updateType != BusinessBaseUpdateType.Delete)
            {
                ArrayList parameterList = new ArrayList();

                if (updateType == BusinessBaseUpdateType.Modify)
                {
                    // Only a modify identifies the row by @ID; an insert does not send it.
                    parameterList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
                }

                parameterList.Add(ConnectionFactory.GetParameter("@AuditID", AuditID, -1, "Sql"));
                // Title and description are trimmed before saving, matching the trimmed length
                // checks in CheckSimpleRules.
                parameterList.Add(ConnectionFactory.GetParameter("@Title", mTitle.Trim(), string.Empty, "Sql"));
                parameterList.Add(ConnectionFactory.GetParameter("@Description", mDescription.Trim(), string.Empty, "Sql"));
                parameterList.Add(ConnectionFactory.GetParameter("@CompletedByPersonID", mCompletedByPersonID, -1, "Sql"));
                parameterList.Add(ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue, null, "Sql"));
                if (updateType == BusinessBaseUpdateType.Insert)
                {
                    // The creator is sent only on insert, so later saves do not change it.
                    parameterList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                }
                return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
            }

            return base.GetParametersCollection(updateType);
        }

        /// <summary>
        /// Wraps the current ID for the base class.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch() { }

        #region FriendlyName

        /// <summary>
        /// Uses the checklist title as the display name.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return Title;
            }
        }
#endregion;

        public List<IFinding> GetFindingsForQuestion(int id, Func<IFinding, bool> findingFilter)
        {
            // Returns an empty list rather than null when the checklist has no parent audit.
            Audit parentAudit = GetParentAudit();
            return parentAudit != null ? parentAudit.GetFindingsForQuestion(id, findingFilter) : new List<IFinding>();
        }

        public string Status
        {
            get
            {
                // The question list is built once and counted twice; when all questions are not
                // applicable or categories, the status is "N/A".
                var allQuestions = AuditChecklistQuestionsCollection.Cast<AuditChecklistQuestion>().ToList();

                if (allQuestions.All(p => p.NotApplicable || p.IsCategory))
                {
                    return "N/A";
                }

                // Answered over applicable: 4 applicable questions, 3 of them with a non-empty
                // Response, give "3/4".
                return string.Format("{0}/{1}", allQuestions.Count(p => !p.IsCategory && !string.IsNullOrEmpty(p.Response) && !p.NotApplicable),
                                                allQuestions.Count(p => !p.IsCategory && !p.NotApplicable));
            }
        }
    }
}
