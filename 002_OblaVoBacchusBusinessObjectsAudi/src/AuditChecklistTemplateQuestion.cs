/*
 * Represents one question in an audit checklist template, extending the common Question with two
 * child collections: auditor actions and area-of-standards entries. Questions come from four
 * factories: a blank one, a copy of another Question, a copy of a bank question, or a row from a
 * data reader. A copied template question brings both child collections with it, a copied bank
 * question brings only its area-of-standards entries, and any other Question brings neither. A row
 * from a reader loads both child collections at once. The Load methods fill either collection
 * later for saved questions, and DoUpdateChildCollections saves both with the question.
 */
using System;
using System.Data; //For ConnectionState and IDbConnection

using Observer;
using Aspose.iCalendar;
using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Server;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditChecklistTemplateQuestion : Question
    {
        #region Business Logic

        #region Private Fields
        /// <summary>
        /// Stays false until LoadAuditorActionsCollection or Fetch replaces the collection.
        /// CopyFromExistingTemplate reads it through AuditorActionsCollectionLoaded to decide
        /// whether the source must load first.
        /// </summary>
        private bool mAuditorActionsLoaded = false;
        /// <summary>
        /// Starts as an empty new collection so a new question never has a null one. Loading or
        /// fetching replaces this instance, so callers should not keep the old reference.
        /// </summary>
        [AutoObserve, AutoDispose] private AuditChecklistTemplateQuestionAuditorActionsCollection mAuditorActionsCollection = AuditChecklistTemplateQuestionAuditorActionsCollection.NewAuditChecklistTemplateQuestionAuditorActionsCollection();
        #endregion

        #region Business Properties
        /// <summary>
        /// Returns whatever collection is held now. Before any load on a saved question, that is
        /// the empty collection from construction, not the stored actions.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.WebOnly)]
        public AuditChecklistTemplateQuestionAuditorActionsCollection AuditorActionsCollection
        {
            get
            {
                return mAuditorActionsCollection;
            }
        }

        public bool AuditorActionsCollectionLoaded
        {
            get { return mAuditorActionsLoaded; }
        }

        /// <summary>
        /// The backing field is the base class's area-of-standards field, narrowed with "as". It
        /// reads null if that field holds a collection of another type.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.WebOnly)]
        public AuditChecklistTemplateQuestionAreaOfStandardsCollection AuditChecklistTemplateQuestionAreaOfStandardsCollection
        {
            get { return mAreaOfStandardsCollection as AuditChecklistTemplateQuestionAreaOfStandardsCollection; }
        }
        #endregion

        #region Data Access Methods
        /// <summary>
        /// New questions have nothing stored, so the call does nothing and the empty collection
        /// stays. For saved questions it replaces the collection, registers this question with it
        /// and sets the loaded flag.
        /// </summary>
        public void LoadAuditorActionsCollection()
        {
            if (!this.IsNew)
            {
                mAuditorActionsCollection = AuditChecklistTemplateQuestionAuditorActionsCollection.GetAuditChecklistTemplateQuestionAuditorActionsCollection(this);
                mAuditorActionsCollection.Register(this);
                mAuditorActionsLoaded = true;
            }
        }

        /// <summary>
        /// Does the same as LoadAuditorActionsCollection, but for the base class's
        /// area-of-standards field and flag.
        /// </summary>
        public void LoadAreaOfStandardsCollection()
        {
            if (!this.IsNew)
            {
                mAreaOfStandardsCollection = AuditChecklistTemplateQuestionAreaOfStandardsCollection.GetAuditChecklistTemplateQuestionAreaOfStandardsCollection(this);
                mAreaOfStandardsCollection.Register(this);
                mAreaOfStandardsLoaded = true;
            }
        }
        #endregion
        #endregion

        #region ParentServerObject
        /// <summary>
        /// Finds the copy of this question in the parent template's question collection by matching
        /// ID. It returns null when there is no parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null) //do not try to cast null to AuditChecklistTemplate
                return ((AuditChecklistTemplate)parentServerObject).AuditChecklistTemplateQuestionsCollection.ItemByID(this.ID);
            else
                return null;
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Used by the blank factory and the reader factory. It creates an empty area-of-standards
        /// collection so the inherited field is never null before a load.
        /// </summary>
        private AuditChecklistTemplateQuestion()
        { 
            mSuspendIEditable = false;
            mAreaOfStandardsCollection = AuditChecklistTemplateQuestionAreaOfStandardsCollection.NewAuditChecklistTemplateQuestionAreaOfStandardsCollection();
            MarkAsChild();
        }

        /// <summary>
        /// The source goes to the base constructor. Child collections are copied only when the
        /// source is itself a template question; otherwise both start empty.
        /// </summary>
        private AuditChecklistTemplateQuestion(Question question) : base(question)
        {
            mAreaOfStandardsCollection = AuditChecklistTemplateQuestionAreaOfStandardsCollection.NewAuditChecklistTemplateQuestionAreaOfStandardsCollection();
            if (question is AuditChecklistTemplateQuestion)
                CopyFromExistingTemplate(question as AuditChecklistTemplateQuestion);
            MarkAsChild();
        }

        /// <summary>
        /// A bank question has no auditor actions, so only its area-of-standards entries are
        /// copied.
        /// </summary>
        private AuditChecklistTemplateQuestion(BankQuestion question) : base(question)
        {
            mAreaOfStandardsCollection = AuditChecklistTemplateQuestionAreaOfStandardsCollection.NewAuditChecklistTemplateQuestionAreaOfStandardsCollection();
            CopyFromExistingBank(question);
            MarkAsChild();
        }

        /// <summary>
        /// Unlike GetAuditChecklistTemplateQuestion, each New factory calls AssignClientDefaults
        /// after construction.
        /// </summary>
        public static AuditChecklistTemplateQuestion NewAuditChecklistTemplateQuestion()
        {
            AuditChecklistTemplateQuestion atcq = new AuditChecklistTemplateQuestion();
            atcq.AssignClientDefaults();
            return atcq;
        }
        internal static AuditChecklistTemplateQuestion NewAuditChecklistTemplateQuestion(Question question)
        {
            AuditChecklistTemplateQuestion atcq = new AuditChecklistTemplateQuestion(question);
            atcq.AssignClientDefaults();
            return atcq;
        }
        internal static AuditChecklistTemplateQuestion NewAuditChecklistTemplateQuestion(BankQuestion question)
        {
            AuditChecklistTemplateQuestion atcq = new AuditChecklistTemplateQuestion(question);
            atcq.AssignClientDefaults();
            return atcq;
        }
        /// <summary>
        /// No client defaults are assigned here. Every value comes from the current reader row
        /// through Fetch.
        /// </summary>
        internal static AuditChecklistTemplateQuestion GetAuditChecklistTemplateQuestion(SafeDataReader reader)
        {
            AuditChecklistTemplateQuestion atcq = new AuditChecklistTemplateQuestion();
            atcq.Fetch(reader);
            return atcq;
        }
        #endregion

        #region Data Access
        /// <summary>
        /// base.Fetch runs first so the row's values are in place before the child collections are
        /// fetched for this question. Both loaded flags are set, so later Load calls are not
        /// needed. RegisterToObjects runs last, after the new collections have been assigned.
        /// </summary>
        protected override void Fetch(SafeDataReader reader)
        {
            base.Fetch(reader);

            // load child objects
            mAuditorActionsCollection = AuditChecklistTemplateQuestionAuditorActionsCollection.GetAuditChecklistTemplateQuestionAuditorActionsCollection(this);
            mAuditorActionsLoaded = true;

            this.mAreaOfStandardsCollection = AuditChecklistTemplateQuestionAreaOfStandardsCollection.GetAuditChecklistTemplateQuestionAreaOfStandardsCollection(this);
            mAreaOfStandardsLoaded = true;

            this.RegisterToObjects();
        }

        /// <summary>
        /// Both collections get the same update arguments. The auditor actions are saved before the
        /// area-of-standards entries.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mAuditorActionsCollection != null)
            {
                mAuditorActionsCollection.Update(this, args);
            }

            if (this.mAreaOfStandardsCollection != null)
            {
                this.mAreaOfStandardsCollection.Update(this, args);
            }
        }

        /// <summary>
        /// The source's collections are loaded when needed so a saved source is not copied as
        /// empty. If the source is new, its Load calls do nothing and its in-memory collections are
        /// copied as they are.
        /// </summary>
        private void CopyFromExistingTemplate(AuditChecklistTemplateQuestion existing)
        {
            if (!existing.AuditorActionsCollectionLoaded)
                existing.LoadAuditorActionsCollection();
            this.mAuditorActionsCollection.Add(existing.AuditorActionsCollection);

            if (!existing.AreaOfStandardsCollectionLoaded)
                existing.LoadAreaOfStandardsCollection();
            this.mAreaOfStandardsCollection.AddNewQuestionAreaOfStandardsCollection(existing.AreaOfStandardsCollection);
        }

        /// <summary>
        /// A bank question supplies only area-of-standards entries. The source loads them first if
        /// needed, as CopyFromExistingTemplate does.
        /// </summary>
        private void CopyFromExistingBank(BankQuestion existing)
        {
            if (!existing.AreaOfStandardsCollectionLoaded)
                existing.LoadAreaOfStandardsCollection();
            this.mAreaOfStandardsCollection.AddNewQuestionAreaOfStandardsCollection(existing.AreaOfStandardsCollection);
        }

        protected override void ReFetch()
        {
        }

        /// <summary>
        /// The criteria carry only this question's ID.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds -1 until the constructor sets the question's ID.
            /// </summary>
            public int mID = -1;

            public Criteria(int ID)
                :
                base(typeof(AuditChecklistTemplateQuestion))
            {
                this.mID = ID;
            }
        }
        #endregion
    }
}
