/*
 * Business object for a reusable audit checklist template: title, description, creator and a child
 * collection of template questions, with scoring figures derived from those questions. New
 * templates can be blank, copied from a template in memory, or copied on the server from a stored
 * template through TemplateCriteria. Questions are loaded lazily. A column-ordinal fetch leaves
 * them unloaded and instead reads a mixed-score flag from the database, and
 * HasMixedAvailableScoresUsage falls back to that cached flag until questions are loaded. Saving
 * checks simple and delayed rules, fills the creator, builds SQL parameters per update type and
 * then updates the child questions.
 */
using System;
using System.Linq;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
    public class AuditChecklistTemplate : BacchusAuditableBase
    {
        #region Attributes

        private string mTitle = string.Empty;
        private string mDescription = string.Empty;
        /// <summary>
        /// -1 means no creator yet; AssignServerDefaults replaces it with the current user on save.
        /// </summary>
        private int mCreatedByPersonID = -1;
        [AutoObserve()]
        [AutoDispose()]
        private AuditChecklistTemplateQuestionsCollection mAuditChecklistTemplateQuestionsCollection = AuditChecklistTemplateQuestionsCollection.NewAuditChecklistTemplateQuestionsCollection();
        /// <summary>
        /// Cached answer used by HasMixedAvailableScoresUsage while the questions are not loaded.
        /// </summary>
        private bool mHasMixedAvailableScoreUsage;

        #endregion

        #region Constants

        /// <summary>
        /// Both limits are checked against trimmed text in CheckSimpleRules.
        /// </summary>
        private const int TitleLength = 2000;
        private const int DescriptionLength = 2000;

        #endregion

        #region Internals

        /// <summary>
        /// Set by LoadChecklistTemplateQuestionsCollection or a name-based fetch; cleared by an
        /// ordinal fetch and by ResetCalculatedValues.
        /// </summary>
        private bool mQuestionsLoaded;

        #endregion

        #region object criteria

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int ID) : base(typeof(AuditChecklistTemplate))
            {
                mID = ID;
            }

            public int mID = -1;
        }

        [Serializable()]
        private class TemplateCriteria : Criteria
        {
            public TemplateCriteria(int ID, int templateID) : base(ID)
            {
                mTemplateID = templateID;
            }

            public int mTemplateID = -1;
        }
        #endregion

        #region Structors
        private AuditChecklistTemplate()
        {
            // Each construction takes a fresh session ID and mirrors it into mOID before
            // registering.
            base.SetID(CSLAUtils.Session.Session2.NewID);
            mOID = ID;
            mQuestionsLoaded = false;
            RegisterToObjects();
        }

        private AuditChecklistTemplate(AuditChecklistTemplate existing) : this()
        {
            CopyFromExistingTemplate(existing);
        }

        #endregion

        #region Properties

        [Visibility(VisibilityTargets.System)]
        public string Title
        {
            get { return mTitle; }
            set
            {
                // Setting an equal value neither changes the field nor marks the object dirty.
                if (value != mTitle)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle, "");
                }
            }
        }

        [Visibility(VisibilityTargets.System)]
        public string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    MarkDirtyNotify("Description", mDescription, "");
                }
            }
        }

        [Visibility(VisibilityTargets.System)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        [Visibility( VisibilityTargets.System)]
        public AuditChecklistTemplateQuestionsCollection AuditChecklistTemplateQuestionsCollection
        {
            get { return mAuditChecklistTemplateQuestionsCollection; }
        }

        public bool ChecklistTemplateQuestionsCollectionLoaded
        {
            get { return mQuestionsLoaded; }
        }

        public bool ContainsPredefinedResponseQuestions
        {
            get {
                return mAuditChecklistTemplateQuestionsCollection != null && mAuditChecklistTemplateQuestionsCollection.ContainsPredefinedResponseQuestion;
            }
        }

        /// <summary>
        /// Does nothing for new templates, whose questions live only in memory. For saved ones it
        /// replaces the collection with a fresh load and registers this template with it.
        /// </summary>
        public void LoadChecklistTemplateQuestionsCollection()
        {
            if (!IsNew)
            {
                mAuditChecklistTemplateQuestionsCollection = AuditChecklistTemplateQuestionsCollection.GetAuditChecklistTemplateQuestionsCollection(this);
                mAuditChecklistTemplateQuestionsCollection.Register(this);

                mQuestionsLoaded = true;
            }
        }

        public bool HasMixedAvailableScoresUsage
        {
            get
            {
                // Mixed usage means that, among non-category questions, at least one has a
                // positive score and at least one has score zero; scores of 5 and 0 give true,
                // scores of 5 and 3 give false.
                if (mQuestionsLoaded || IsNew)
                {
                    var questions = AuditChecklistTemplateQuestionsCollection.Cast<AuditChecklistTemplateQuestion>();
                    return questions.Any(q => q.Score > 0 && !q.IsCategory) && questions.Any(q => q.Score == 0 && !q.IsCategory);
                }
                return mHasMixedAvailableScoreUsage;
            }
        }

        /// <summary>
        /// Sums ActualScore over answered non-category questions with a positive actual score. When
        /// some of them also have a positive Score, only their sum is returned; for example Score
        /// 10/Actual 7 and Score 0/Actual 3 gives 7, and with only the second question present the
        /// result is 3.
        /// </summary>
        public int ActualScore
        {
            get
            {
                var totalActualScore = 0;
                var scoredQuestionsActualScore = 0;
                foreach (AuditChecklistQuestion question in AuditChecklistTemplateQuestionsCollection)
                {
                    if (!question.IsCategory && question.ActualScore > 0 && !String.IsNullOrEmpty(question.Response))
                    {
                        totalActualScore += question.ActualScore;
                        if (question.Score > 0)
                        {
                            scoredQuestionsActualScore += question.ActualScore;
                        }
                    }
                }
                if (scoredQuestionsActualScore == 0)
                {
                    return totalActualScore;
                }
                return scoredQuestionsActualScore;
            }
        }

        /// <summary>
        /// Counts Score only for answered non-category questions, so unanswered questions do not
        /// lower the percentage.
        /// </summary>
        public int AvailableScore
        {
            get
            {
                int total = 0;
                foreach (AuditChecklistQuestion question in AuditChecklistTemplateQuestionsCollection)
                {
                    if (!question.IsCategory && question.Score > 0 && !String.IsNullOrEmpty(question.Response))
                    {
                        total += question.Score;
                    }
                }
                return total;
            }
        }

        /// <summary>
        /// Unlike AvailableScore, this ignores whether a question has been answered.
        /// </summary>
        public int AllAvailableScore
        {
            get
            {
                return AuditChecklistTemplateQuestionsCollection.Cast<AuditChecklistTemplateQuestion>().Where(question => !question.IsCategory && question.Score > 0).Aggregate(0, (current, question) => current + question.Score);
            }
        }

        public int ScorePercentage
        {
            get
            {
                int percentage = 0;
                if (AvailableScore > 0)
                {
                    // Float division truncated to int: ActualScore 2 over AvailableScore 3 gives
                    // 66, and no answered scored questions gives 0.
                    percentage = (int) ((float) ActualScore / AvailableScore * 100f);
                }
                return percentage;
            }
        }

        internal void SetQuestionConcurrencyRule()
        {
            // The assert condition is always true, so every call records the broken rule against
            // "CollectionConcurrency".
            BrokenRules.Assert("QuestionsChanged", string.Format("The strucure of questions for AuditChecklistTemplate {0} has changed", mTitle), "CollectionConcurrency", true);
        }

        #endregion

        /// <summary>
        /// Copies title, description and questions, but not the ID or creator, so the copy keeps
        /// its own ID and gets its creator on save.
        /// </summary>
        private void CopyFromExistingTemplate(AuditChecklistTemplate existing)
        {
            mTitle = existing.Title;
            mDescription = existing.Description;
            mAuditChecklistTemplateQuestionsCollection.Add(existing.AuditChecklistTemplateQuestionsCollection);
        }

        public static AuditChecklistTemplate NewAuditChecklistTemplate()
        {
            return new AuditChecklistTemplate();
        }

        public static AuditChecklistTemplate NewAuditChecklistTemplate(AuditChecklistTemplate existing)
        {
            // Loads the source's questions first so the copy includes them; a new source keeps its
            // in-memory questions.
            existing.LoadChecklistTemplateQuestionsCollection();
            return new AuditChecklistTemplate(existing);
        }

        public static AuditChecklistTemplate NewAuditChecklistTemplate(int checklistTemplateID) {
            // A fresh session ID is paired with the source template ID, and DataPortal_Create does
            // the copying.
            return Session2.Instance().NewObject(new TemplateCriteria(Session2.NewID, checklistTemplateID)) as AuditChecklistTemplate;
        }

        public static AuditChecklistTemplate GetAuditChecklistTemplate(int ID)
        {
            return Session2.Instance().GetObject(new Criteria(ID)) as AuditChecklistTemplate;
        }

        /// <summary>
        /// Goes straight to the data portal rather than through the session, and is used by
        /// DataPortal_Create.
        /// </summary>
        internal static AuditChecklistTemplate GetServerAuditChecklistTemplate(int ID) {
            return DataPortal.Fetch(new Criteria(ID)) as AuditChecklistTemplate;
        }

        /// <summary>
        /// Builds from the current reader row using column ordinals, so questions stay unloaded.
        /// </summary>
        internal static AuditChecklistTemplate GetAuditChecklistTemplate(SafeDataReader reader)
        {
            var obj = new AuditChecklistTemplate();
            obj.Fetch(reader, false);
            return obj;
        }

        #region DataAccess

        protected override void DataPortal_Create(object criteria)
        {
            if (criteria is TemplateCriteria) {
                var templateCriteria = criteria as TemplateCriteria;

                // A negative source ID falls back to template 1.
                int id = ((templateCriteria.mTemplateID < 0) ? 1 : templateCriteria.mTemplateID);
                AuditChecklistTemplate template = GetServerAuditChecklistTemplate(id);
                // Copies only when the fetched template exists with a positive ID. SetID then
                // applies the new ID either way, so the copy never takes the source's ID.
                if (template != null && template.ID > 0)
                {
                    CopyFromExistingTemplate(template);
                }
                SetID(templateCriteria.mID);
            }
            else {
                var thisCriteria = (Criteria)criteria;
                SetID(thisCriteria.mID);
            }

            mOID = ID;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            var thisCriteria = (AuditChecklistTemplate.Criteria)criteria;
            Fetch(thisCriteria.mID);
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Name-based reads also load the questions. The ordinal branch expects ID, Title,
            // Description, CreatedByPersonID and Version in that order and asks the database for
            // the mixed-score flag instead.
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mTitle = reader.GetString("Title");
                mDescription = reader.GetString("Description");
                mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
                // Reads 8 bytes of the Version column into VersionString.
                reader.GetBytes("Version", 0, VersionString, 0, 8);
                mAuditChecklistTemplateQuestionsCollection =  AuditChecklistTemplateQuestionsCollection.GetAuditChecklistTemplateQuestionsCollection(this);
                mQuestionsLoaded = true;
            }
            else
            {
                SetID(reader.GetInt32(0));
                mTitle = reader.GetString(1);
                mDescription = reader.GetString(2);
                mCreatedByPersonID = reader.GetInt32(3);
                reader.GetBytes(4, 0, VersionString, 0, 8);
                mQuestionsLoaded = false;
                GetAvailableScoreUsage();
            }

            mOID = ID;            
            // Marked as persisted and registered after every fetch path.
            MarkOld();
            RegisterToObjects();
        }

        private void GetAvailableScoreUsage()
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    var helper = AdoHelper.CreateHelper(Provider);

                    // Runs the stored procedure for this ID. A null result leaves the cached flag
                    // unchanged; otherwise the flag becomes true when the scalar equals zero.
                    var value = helper.ExecuteScalar(connection, "SelectAuditChecklistTemplateMixedAvailableScoreUsage", ID);
                    if (value != null)
                    {
                        mHasMixedAvailableScoreUsage = (int)value == 0;
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoInsertUpdate(helper, args);

            // The "Added" event is recorded after every base insert or update that reaches this
            // override.
            args.AddEvent("AuditChecklistTemplate", "Added");
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Child questions are saved through this hook, after the template row, using the same
            // update args.
            if (mAuditChecklistTemplateQuestionsCollection != null)
            {
                mAuditChecklistTemplateQuestionsCollection.Update(this, args);
            }
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values flow from dbObj into this instance, including the load state and cached
            // mixed-score flag.
            var checklistTemplate = dbObj as AuditChecklistTemplate;

            if (checklistTemplate != null)
            {
                mTitle = checklistTemplate.Title;
                mDescription = checklistTemplate.Description;
                mQuestionsLoaded = checklistTemplate.mQuestionsLoaded;
                mHasMixedAvailableScoreUsage = checklistTemplate.mHasMixedAvailableScoreUsage;
            }
        }

        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            // Forces the copy when the base asks for it, or when dbObj's current mixed-score
            // answer differs from this object's cached flag.
            return base.AlwaysCopyTo(dbObj) || !((AuditChecklistTemplate)dbObj).HasMixedAvailableScoresUsage.Equals(mHasMixedAvailableScoreUsage);
        }

        protected override void ResetCalculatedValues()
        {
            // With the flag cleared, a saved template answers HasMixedAvailableScoresUsage from
            // the cached value until questions are loaded again.
            mQuestionsLoaded = false;
            base.ResetCalculatedValues();
        }

        protected override void CheckDelayedRules()
        {
            // A delayed rule because it queries the database via DoesTitleAlreadyExist.
            BrokenRules.Assert("TitleNotUnique", "The title specified is not unique within the system",    "Title", DoesTitleAlreadyExist());
            base.CheckDelayedRules();
        }

        protected override void CheckSimpleRules()
        {
            // Trimming makes a whitespace-only title count as missing.
            BrokenRules.Assert("NoTitleSpecified", "You must specify a Title for the checklist template",   "Title", mTitle.Trim().Length == 0);
            BrokenRules.Assert("TitleLengthExceeded", String.Format("The length of the title field has exceeded the maximum " + "length of {0}", TitleLength), "Title", (mTitle.Trim().Length > TitleLength));
            BrokenRules.Assert("DescripionLengthExceeded", String.Format("The length of the description field has exceeded the maximum " + "length of {0}", DescriptionLength), "Description", (mDescription.Trim().Length > DescriptionLength));

            base.CheckSimpleRules();
        }

        protected override void CheckMyWarnings()
        {
            // Mixed score usage is only a warning and does not stop a save.
            Warnings.Assert("TemplateHasMixedAvailableScoreUsage", Strings.GetResourceString("STemplateHasMixedAvailableScoreUsage"), "Template", HasMixedAvailableScoresUsage);
            base.CheckMyWarnings();
        }

        private bool DoesTitleAlreadyExist()
        {
            // Excluding this template's own ID keeps an existing template from clashing with
            // itself on resave.
            Condition tc = new Conjunction(
                new SimpleCondition("AuditChecklistTemplate.Title", Operator.IsEqualTo, mTitle),
                new SimpleCondition("AuditChecklistTemplate.ID", Operator.IsNotEqualTo, ID));

            RecordsCount rc = RecordsCount.GetRecordsCount(tc, "AuditChecklistTemplate");
            return (rc.Count > 0);
        }

        protected override void AssignServerDefaults()
        {
            // Only an unset creator is filled, so copies and new templates get the current user
            // while fetched ones keep theirs.
            if (mCreatedByPersonID == -1 )
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameters. Modify adds @ID, insert adds @CreatedByPersonID,
            // and both send trimmed title and description.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            System.Collections.ArrayList collection = new System.Collections.ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                collection.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
            }

            collection.Add(ConnectionFactory.GetParameter("@Title", mTitle.Trim(), string.Empty, "Sql"));
            collection.Add(ConnectionFactory.GetParameter("@Description", mDescription.Trim(), string.Empty, "Sql"));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                collection.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }

            return (IDataParameter[])collection.ToArray(typeof(IDataParameter));
        }

        protected override void ReFetch()
        {
            Fetch( ID );
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        #endregion

        #region Securable Object Members and Child Support Members

        public override string FriendlyName
        {
            get { return mTitle; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.AuditChecklistTemplate; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Management; }
        }

        #endregion
    }
}
