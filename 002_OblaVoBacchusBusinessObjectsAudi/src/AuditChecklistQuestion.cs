/*
 * Represents one question inside an audit checklist. It holds the response, the predefined result,
 * the actual score, the not-applicable flag, the secondary response, the details, the notes and
 * the attachment ID, plus two child collections: auditor actions and areas of standards. A
 * question is either built new (blank, copied from a Question, or copied from a BankQuestion) or
 * read from a data reader row by Fetch, which also loads both child collections and marks the
 * object old. On save, GetParametersCollection adds this class's fields to the base parameters and
 * DoUpdateChildCollections passes the update on to both children. A deleted question first has its
 * findings detached. Finding lookups go through the parent AuditChecklistQuestionsCollection and
 * then its AuditChecklist.
 */
using System;
using System.Collections;
using System.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Common;
using CSLA;
using OblaVo.Bacchus.Security;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using System.Collections.Generic;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditChecklistQuestion : Question, IQuestionCanRaiseFinding
    {
        #region Business Methods

        #region Attributes
        /// <summary>
        /// Set either directly or from the predefined result by UpdateResponse; Fetch and
        /// CopyValuesTo write the field without going through the setter.
        /// </summary>
        private string mResponse = string.Empty;
        /// <summary>
        /// Read and saved as the integer column PredefinedResponseResult; setting NotApplicable to
        /// true forces it back to None.
        /// </summary>
        private QuestionPredefinedResult mPredefinedResult;
        private int mActualScore;
        private bool mNotApplicable;
        /// <summary>
        /// -1 is the initial value, and the same -1 is passed as the third argument to
        /// ConnectionFactory.GetParameter when saving.
        /// </summary>
        protected int mSecondaryResponseID = -1;
        /// <summary>
        /// Only filled by Fetch and CopyValuesTo; it has no setter and is not among the saved
        /// parameters.
        /// </summary>
        protected string mSecondaryResponse = string.Empty;
        protected string mAdditionalDetails = string.Empty;
        protected string mActionNotes = string.Empty;
        protected int mAuditAttachmentID = -1;
        protected AuditAttachment mAttachment;

        /// <summary>
        /// Starts as an empty new collection so the copy constructors can add into it before
        /// anything is loaded; Fetch and LoadAuditorActionsCollection replace it with the stored
        /// collection.
        /// </summary>
        [AutoObserve, AutoDispose]
        private AuditChecklistQuestionAuditorActionsCollection mAuditorActionsCollection = AuditChecklistQuestionAuditorActionsCollection.NewAuditChecklistQuestionAuditorActionsCollection();

        /// <summary>
        /// Copy methods check this flag on the source question to decide whether its auditor
        /// actions must be loaded first.
        /// </summary>
        private bool mAuditorActionsLoaded;
        #endregion

        #region Properties

        #region Auditor Actions Collection

        [Visibility()]
        public AuditChecklistQuestionAuditorActionsCollection AuditorActionsCollection
        {
            get { return mAuditorActionsCollection; }
        }

        public bool AuditorActionsCollectionLoaded
        {
            get { return mAuditorActionsLoaded; }
        }

        /// <summary>
        /// Does nothing for a new question, so the flag stays false and the empty initial
        /// collection remains; otherwise it replaces the collection with the stored one and
        /// registers this question with it.
        /// </summary>
        public void LoadAuditorActionsCollection()
        {
            if (!IsNew)
            {
                mAuditorActionsCollection = AuditChecklistQuestionAuditorActionsCollection.GetAuditChecklistQuestionAuditorActionsCollection(this);
                mAuditorActionsCollection.Register(this);
                mAuditorActionsLoaded = true;
            }
        }
        #endregion

        #region Area Of Standards Collection

        [Visibility()]
        public AuditChecklistQuestionAreaOfStandardsCollection AuditChecklistQuestionAreaOfStandardsCollection
        {
            // The field is declared in the base class, so the as-cast yields null if it holds a
            // different collection type.
            get { return mAreaOfStandardsCollection as AuditChecklistQuestionAreaOfStandardsCollection; }
        }

        /// <summary>
        /// Same load pattern as auditor actions, using the collection field and loaded flag
        /// inherited from Question.
        /// </summary>
        public void LoadAreaOfStandardsCollection()
        {
            if (!IsNew)
            {
                mAreaOfStandardsCollection =
                    OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAreaOfStandardsCollection.
                        GetAuditChecklistQuestionAreaOfStandardsCollection(this);
                mAreaOfStandardsCollection.Register(this);
                mAreaOfStandardsLoaded = true;
            }
        }

        /// <summary>
        /// These 0/1 values let the parent collection count by summing; for three questions and one
        /// category, QuestionCount is 3 and SectionHeaderCount is 1.
        /// </summary>
        public int CountAsQuestion { get { return IsCategory ? 0 : 1; } }
        public int CountAsCategory { get { return IsCategory ? 1 : 0; } }
        #endregion

        [Visibility()]
        public string Response
        {
            get { return mResponse; }
            set
            {
                // Only a changed value marks the object dirty and sets the separate response-dirty
                // flag.
                if (value != mResponse)
                {
                    mResponse = value;
                    mResponseIsDirty = true;
                    MarkDirtyNotify("Response", mResponse);
                }
            }
        }

        private bool mResponseIsDirty;

        /// <summary>
        /// Independent of the object's general dirty state; it stays true until ClearResponse is
        /// called.
        /// </summary>
        public bool ResponseIsDirty
        {
            get
            {
                return mResponseIsDirty;
            }
        }

        public void ClearResponse()
        {
            mResponseIsDirty = false;
        }

        [Visibility()]
        public int ActualScore
        {
            get { return mActualScore; }
            set
            {
                if (value != mActualScore)
                {
                    mActualScore = value;
                    MarkDirtyNotify("ActualScore", mActualScore);
                }
            }
        }

        /// <summary>
        /// UpdateResponse runs before this property's own notification, so a Response change is
        /// raised first.
        /// </summary>
        public QuestionPredefinedResult PredefinedResult
        {
            get { return mPredefinedResult; }
            set
            {
                if (value != mPredefinedResult)
                {
                    mPredefinedResult = value;
                    UpdateResponse();
                    MarkDirtyNotify("PredefinedResult", mPredefinedResult);
                }
            }
        }

        [Visibility()]
        public int SecondaryResponseID
        {
            get { return mSecondaryResponseID; }
            set
            {
                if (value != mSecondaryResponseID)
                {
                    mSecondaryResponseID = value;
                    MarkDirtyNotify("SecondaryResponseID", mSecondaryResponseID);
                }
            }
        }

        [Visibility()]
        public string SecondaryAssessmentResponse
        {
            get { return mSecondaryResponse; }

        }

        [Visibility()]
        public string AdditionalDetails
        {
            get { return mAdditionalDetails; }
            set
            {
                if (value != mAdditionalDetails)
                {
                    mAdditionalDetails = value;
                    MarkDirtyNotify("AdditionalDetails", mAdditionalDetails);
                }
            }
        }

        [Visibility()]
        public string ActionNotes
        {
            get { return mActionNotes; }
            set
            {
                if (value != mActionNotes)
                {
                    mActionNotes = value;
                    MarkDirtyNotify("ActionNotes", mActionNotes);
                }
            }
        }

        [Visibility()]
        public int AuditAttachmentID
        {
            get { return mAuditAttachmentID; }
            set
            {
                if (value != mAuditAttachmentID)
                {
                    mAuditAttachmentID = value;
                    MarkDirtyNotify("AuditAttachmentID", mAuditAttachmentID);
                }
            }
        }

        /// <summary>
        /// Turning N/A on resets the predefined result to None, which leaves the response text as
        /// it is but sets the response-dirty flag; turning it off restores nothing.
        /// </summary>
        public bool NotApplicable
        {
            get { return mNotApplicable; }
            set
            {
                if (value != mNotApplicable)
                {
                    mNotApplicable = value;
                    if (mNotApplicable)
                    {
                        PredefinedResult = QuestionPredefinedResult.None;
                    }
                    MarkDirtyNotify("NotApplicable", mNotApplicable);
                }
            }
        }

        public AuditAttachment Attachment
        {
            get
            {
                return mAttachment;
            }
        }

        /// <summary>
        /// The N/A check comes before the category check. For example, actual 3 with available 5
        /// gives the resource format filled with 3 and 5, while an available score of 0 gives just
        /// "3".
        /// </summary>
        public string ActualAndAvailableScore
        {
            get
            {
                if (NotApplicable) return "N/A";
                if (mIsCategory) return string.Empty;
                return mScore > 0 ? string.Format(Strings.GetResourceString("SActualAvailableScoreFormat"), mActualScore, mScore) : mActualScore.ToString();
            }
        }

        public string ActualScoreDisplay
        {
            get
            {
                if (NotApplicable) return "N/A";
                if (mIsCategory) return string.Empty;
                return mActualScore.ToString();
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Yes, No and Partial copy the matching text property into Response through its setter;
        /// None or any other value leaves the text untouched.
        /// </summary>
        private void UpdateResponse()
        {
            switch (mPredefinedResult)
            {
                case QuestionPredefinedResult.Yes:
                    Response = YesResponseText;
                    break;
                case QuestionPredefinedResult.No:
                    Response = NoResponseText;
                    break;
                case QuestionPredefinedResult.Partial:
                    Response = PartialResponseText;
                    break;
                default:
                    break;
            }

            // Set even when the text did not change, so selecting a result always counts as a
            // response edit.
            mResponseIsDirty = true;
        }

        /// <summary>
        /// All business rules implemented go here, we are using the complex business rules implementation so the simple rules 
        /// is being called instead of AddBusinessRule, it is just neater in this case
        /// </summary>
        protected override void CheckSimpleRules()
        {
            // Each rule name carries the question ID so that rules from different questions stay
            // distinct; a rule counts as broken while its last argument is true.
            base.CheckSimpleRules();

            // A response is required only when a predefined result is chosen and the question uses
            // predefined responses.
            if (PredefinedResult != QuestionPredefinedResult.None && UsePredefinedResponse)
            {
                BrokenRules.Assert(
                    string.Format("ResponseRequired{0}", ID),
                    Strings.GetResourceString("SAuditChecklistResponseRequired"), "Response",
                    string.IsNullOrEmpty(Response));
            }

            // Checked only when an available score exists. For example, available 5 with actual 6
            // is broken, while available 0 with actual 10 is not.
            BrokenRules.Assert(
                string.Format("AvailableScoreLessThanActualScore{0}", ID),
                string.Format(Strings.GetResourceString("SActualScoreCannotBeGreaterThanAvailableScore"), mActualScore, mScore),
                "Score|ActualScore", mScore > 0 && mActualScore > mScore);
        }
        #endregion

        #region Copy from existing Question or TemplateQuestion

        /// <summary>
        /// Loads the source's child collections on demand and adds them into this question's
        /// collections. Both collections must already exist here, which the constructors ensure. A
        /// new source adds its empty initial collections.
        /// </summary>
        private void CopyFromExistingQuestion(AuditChecklistQuestion existing)
        {
            if (!existing.AuditorActionsCollectionLoaded)
                existing.LoadAuditorActionsCollection();

            mAuditorActionsCollection.Add(existing.AuditorActionsCollection);

            if (!existing.AreaOfStandardsCollectionLoaded)
                existing.LoadAreaOfStandardsCollection();

            mAreaOfStandardsCollection.AddNewQuestionAreaOfStandardsCollection(existing.AreaOfStandardsCollection);

        }

        /// <summary>
        /// Same steps as for an existing question, taking the template question's auditor actions
        /// and areas of standards.
        /// </summary>
        private void CopyFromExistingTemplateQuestion(AuditChecklistTemplateQuestion existing)
        {
            if (!existing.AuditorActionsCollectionLoaded)
                existing.LoadAuditorActionsCollection();

            mAuditorActionsCollection.Add(existing.AuditorActionsCollection);

            if (!existing.AreaOfStandardsCollectionLoaded)
                existing.LoadAreaOfStandardsCollection();

            mAreaOfStandardsCollection.AddNewQuestionAreaOfStandardsCollection(existing.AreaOfStandardsCollection);
        }

        /// <summary>
        /// Bank questions supply only areas of standards; no auditor actions are copied.
        /// </summary>
        private void CopyFromExistingBankQuestion(BankQuestion existing)
        {
            if (!existing.AreaOfStandardsCollectionLoaded)
                existing.LoadAreaOfStandardsCollection();

            mAreaOfStandardsCollection.AddNewQuestionAreaOfStandardsCollection(existing.AreaOfStandardsCollection);
        }
        #endregion

        #endregion

        #region Factory Methods
        /// <summary>
        /// private constructor implemented to avoid direct use of new operator when creating new instance of AuditChecklistQuestion
        /// </summary>
        private AuditChecklistQuestion()
        {
            // Only this constructor sets mSuspendIEditable; the copy constructors leave it as the
            // base sets it.
            mSuspendIEditable = false;
            mAreaOfStandardsCollection = OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAreaOfStandardsCollection.NewAuditChecklistQuestionAreaOfStandardsCollection();
        }

        /// <summary>
        /// The area-of-standards collection is created before the Copy call because the copy adds
        /// into it; Question types other than the two checked get only the base constructor's work.
        /// </summary>
        private AuditChecklistQuestion(Question question) : base(question)
        {
            mAreaOfStandardsCollection = OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAreaOfStandardsCollection.NewAuditChecklistQuestionAreaOfStandardsCollection();
            if (question is AuditChecklistQuestion)
                CopyFromExistingQuestion(question as AuditChecklistQuestion);
            else if (question is AuditChecklistTemplateQuestion)
                CopyFromExistingTemplateQuestion(question as AuditChecklistTemplateQuestion);
        }

        /// <summary>
        /// Bank questions always go through the area-of-standards copy.
        /// </summary>
        private AuditChecklistQuestion(BankQuestion question) : base(question)
        {
            mAreaOfStandardsCollection = OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAreaOfStandardsCollection.NewAuditChecklistQuestionAreaOfStandardsCollection();
            {
                CopyFromExistingBankQuestion(question);
            }
        }

        /// <summary>
        /// Each New factory calls AssignClientDefaults after construction, so defaults are applied
        /// after any copied values.
        /// </summary>
        internal static AuditChecklistQuestion NewAuditChecklistQuestion()
        {
            AuditChecklistQuestion auditChecklistQuestion = new AuditChecklistQuestion();
            auditChecklistQuestion.AssignClientDefaults();
            return auditChecklistQuestion;
        }

        internal static AuditChecklistQuestion NewAuditChecklistQuestion(Question question)
        {
            AuditChecklistQuestion auditChecklistQuestion = new AuditChecklistQuestion(question);
            auditChecklistQuestion.AssignClientDefaults();
            return auditChecklistQuestion;
        }

        internal static AuditChecklistQuestion NewAuditChecklistQuestion(BankQuestion question)
        {
            AuditChecklistQuestion auditChecklistQuestion = new AuditChecklistQuestion(question);
            auditChecklistQuestion.AssignClientDefaults();
            return auditChecklistQuestion;
        }

        /// <summary>
        /// Reads the reader's current row; the caller advances the reader.
        /// </summary>
        internal static AuditChecklistQuestion GetAuditChecklistQuestion(SafeDataReader reader)
        {
            AuditChecklistQuestion auditChecklistQuestion = new AuditChecklistQuestion();
            auditChecklistQuestion.Fetch(reader);
            return auditChecklistQuestion;
        }
        #endregion

        #region Data Access - Common Methods

        /// <summary>
        /// Implemented to fetch object's attribute value from the database
        /// </summary>
        /// <param name="reader">SafeDataReader object that was used to read the query</param>
        protected override void Fetch(SafeDataReader reader)
        {
            // Both child collections are fetched for each question read here, not on demand.
            // RegisterToObjects runs after they are assigned, and MarkOld comes last.
            base.Fetch(reader);

            mResponse = reader.GetString("Response");
            mPredefinedResult = (QuestionPredefinedResult)reader.GetInt32("PredefinedResponseResult");
            mActualScore = reader.GetInt32("ActualScore");
            mNotApplicable = reader.GetBoolean("NotApplicable");
            mSecondaryResponseID = reader.GetInt32("SecondaryResponseID");
            mAdditionalDetails = reader.GetString("AdditionalDetails");
            mActionNotes = reader.GetString("ActionNotes");
            mAuditAttachmentID = reader.GetInt32("AuditAttachmentID");
            mSecondaryResponse = reader.GetString("SecondaryResponse");

            // Unlike LoadAuditorActionsCollection, this path does not call Register on the
            // collection; RegisterToObjects follows instead.
            mAuditorActionsCollection = AuditChecklistQuestionAuditorActionsCollection.GetAuditChecklistQuestionAuditorActionsCollection(this);
            mAuditorActionsLoaded = true;

            mAreaOfStandardsCollection =
                    OblaVo.Bacchus.BusinessObjects.Audits.AuditChecklistQuestionAreaOfStandardsCollection.
                        GetAuditChecklistQuestionAreaOfStandardsCollection(this);
            mAreaOfStandardsLoaded = true;

            RegisterToObjects();
            //so we know this question came from the database
            MarkOld();
        }

        /// <summary>
        /// Updates the child collections.
        /// </summary>
        /// <param name="args">The <see cref="OblaVo.Bacchus.BusinessObjects.Common.UpdateEventArgs"/> instance containing the event data.</param>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Null checks guard both children; auditor actions are updated before areas of
            // standards.
            if (mAuditorActionsCollection != null)
                mAuditorActionsCollection.Update(this, args);

            if (mAreaOfStandardsCollection != null)
                mAreaOfStandardsCollection.Update(this, args);
        }

        /// <summary>
        /// Gets the server object.
        /// </summary>
        /// <param name="parentServerObject">The parent object.</param>
        /// <returns></returns>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Expects the parent to be an AuditChecklist and returns its question with the same
            // ID; with no parent it returns null.
            if (parentServerObject != null)
                return (parentServerObject as AuditChecklist).AuditChecklistQuestionsCollection.ItemByID(ID);
            return null;
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // A deleted question has its findings detached inside the same transaction before the
            // base update runs.
            if (IsDeleted)
            {
                DisassociateFindings(args);
            }
            base.DoBeforeUpdate(args);
        }

        /// <summary>
        /// Disassociates the findings.
        /// </summary>
        /// <param name="args">The <see cref="OblaVo.Bacchus.BusinessObjects.Common.UpdateEventArgs"/> instance containing the event data.</param>
        private void DisassociateFindings(UpdateEventArgs args)
        {
            // Uses the update's transaction for both stored procedures, so the detachment commits
            // or rolls back with the delete.
            AdoHelper helper = AdoHelper.CreateHelper(Provider);

            using (var sdr = new SafeDataReader(helper.ExecuteReader(args.Transaction,
                "DisassociateAuditQuestionFromIncident", ID)))
            {
                // Each returned row is an incident ID, recorded in UpdatedList under the type name
                // "Incident".
                while (sdr.Read())
                {
                    var updatedItem = new UpdatedObject()
                    {
                        TypeName = "Incident",
                        ID = sdr.GetInt32(0),
                    };
                    UpdatedList.Add(updatedItem);
                }
            }

            using (var sdr = new SafeDataReader(helper.ExecuteReader(args.Transaction,
                "DisassociateAuditQuestionFromObservation", ID)))
            {
                // Only the first returned row is read, giving at most one observation to update in
                // memory.
                if (sdr.Read())
                {
                    var findingId = sdr.GetInt32(0);

                    // Walks up from the question through its collection, the checklist and the
                    // checklist's collection to the owning Audit.
                    AuditObservation auditObservation = (AuditObservation)((Audit)ParentCollection.Parent.ParentCollection.Parent)
                        .AuditFindingsCollection.IFindingByID(findingId,AuditFindingType.Observation);

                    // -1 clears the in-memory link so that the observation no longer points at
                    // this question.
                    auditObservation.RaisedFromQuestionID = -1;
                }
            }
        }

        /// <summary>
        /// Values are read from dbObj and written straight into this object's fields, bypassing the
        /// setters, so no notification or UpdateResponse runs. If dbObj is another type, only the
        /// base copy happens.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            AuditChecklistQuestion copyFromObj = dbObj as AuditChecklistQuestion;
            if (copyFromObj != null)
            {
                mResponse = copyFromObj.Response;
                mPredefinedResult = copyFromObj.PredefinedResult;
                mActualScore = copyFromObj.ActualScore;
                mNotApplicable = copyFromObj.NotApplicable;
                mSecondaryResponseID = copyFromObj.SecondaryResponseID;
                mAdditionalDetails = copyFromObj.AdditionalDetails;
                mActionNotes = copyFromObj.ActionNotes;
                mAuditAttachmentID = copyFromObj.AuditAttachmentID;
                mSecondaryResponse = copyFromObj.SecondaryAssessmentResponse;
            }

            base.CopyValuesTo(dbObj);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            //delete action needs base's parameters only
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            // Eight parameters are appended after the base ones; the secondary response text is
            // not among them.
            var baseParametersCollection = base.GetParametersCollection(updateType);

            var newCollection = new ArrayList(baseParametersCollection);

            newCollection.Add(ConnectionFactory.GetParameter("@Response", mResponse, string.Empty, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@PredefinedResponseResult", (int)mPredefinedResult, -1, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@ActualScore", mActualScore, int.MinValue, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@NotApplicable", mNotApplicable, null, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@SecondaryResponseID", mSecondaryResponseID, -1, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@AdditionalDetails", mAdditionalDetails, string.Empty, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@ActionNotes", mActionNotes, string.Empty, "Sql"));
            newCollection.Add(ConnectionFactory.GetParameter("@AuditAttachmentID", mAuditAttachmentID, -1, "Sql"));

            return (IDataParameter[])newCollection.ToArray(typeof(IDataParameter));
        }

        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Criteria identify the question by its ID.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }
        #endregion

        #region Guard Methods - Bool

        /// <summary>
        /// Returns false when the question is not held in an AuditChecklistQuestionsCollection.
        /// </summary>
        public bool HasRaisedFinding(AuditFindingType type)
        {
            var parentCollection = Parent as AuditChecklistQuestionsCollection;
            return parentCollection != null && parentCollection.CheckHasRaisedFinding(this, type);
        }

        /// <summary>
        /// With checkChildren true, the deeper-level questions that directly follow this one in the
        /// list are checked too.
        /// </summary>
        public bool HasRaisedFinding(bool checkChildren)
        {
            var parentCollection = Parent as AuditChecklistQuestionsCollection;
            return parentCollection != null && parentCollection.CheckHasRaisedFinding(this, checkChildren);
        }

        #endregion

        #region GetFindings methods

        public List<IFinding> GetFindings(AuditFindingType findingType)
        {
            return GetFindings(f => f.AuditFindingType == findingType);
        }

        public List<IFinding> GetAllFindings()
        {
            return GetFindings(f => true);
        }

        /// <summary>
        /// A detached question yields an empty list rather than null.
        /// </summary>
        private List<IFinding> GetFindings(Func<IFinding, bool> findingFilter)
        {
            var parentCollection = Parent as AuditChecklistQuestionsCollection;
            if (parentCollection != null) return parentCollection.GetFindingsForQuestion(this, findingFilter);
            return new List<IFinding>();
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Starts at -1 and is overwritten by the constructor.
            /// </summary>
            public int mID = -1;
            public Criteria(int ID)
                : base(typeof(AuditChecklistQuestion))
            {
                mID = ID;
            }
        }
        #endregion
    }
}
