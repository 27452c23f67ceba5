/*
 * Holds the questions of one audit checklist template as a child collection, loaded by the parent
 * template's ID through a stored procedure. Every add path builds a new
 * AuditChecklistTemplateQuestion through its factories, so the list holds that type even when the
 * source is a plain Question or a BankQuestion. A negative index appends and any other index
 * inserts at that position. The level is 1 unless a caller gives one. Contains and ContainsDeleted
 * search the live list and the deleted list separately.
 */
using System;
using System.Data; //For ConnectionState and IDbConnection
using System.Collections.Generic;

using Observer;
using Aspose.iCalendar;
using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Server;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditChecklistTemplateQuestionsCollection : QuestionsCollection
    {
        #region Indexers

        /// <summary>
        /// The cast uses "as", so an item of another type would come back as null.
        /// </summary>
        new public AuditChecklistTemplateQuestion this[int index]
        {
            get { return List[index] as AuditChecklistTemplateQuestion; }
        }

        #endregion

        #region Methods for adding

        /// <summary>
        /// Copies a whole collection between BeginUpdate and EndUpdate. Each item keeps its own
        /// Level instead of the default 1 and is appended at the end. Each goes through the
        /// Question overload, so template-question sources also bring their child collections.
        /// </summary>
        internal override void Add(QuestionsCollection questionsCollection)
        {
            BeginUpdate();
            foreach (Question item in questionsCollection)
                AddNewQuestion(item, -1, item.Level);
            EndUpdate();
        }

        /// <summary>
        /// Appends a blank question at level 1.
        /// </summary>
        public override Question AddNewQuestion()
        {
            return AddNewQuestion(-1, 1);
        }

        public override Question AddNewQuestion(int index)
        {
            return AddNewQuestion(index, 1);
        }

        /// <summary>
        /// The index decides where the question goes. For example, index 0 puts it first, while -1
        /// or any negative value adds it at the end.
        /// </summary>
        public override Question AddNewQuestion(int index, int level)
        {
            AuditChecklistTemplateQuestion question = AuditChecklistTemplateQuestion.NewAuditChecklistTemplateQuestion();
            question.Level = level;

            if (index < 0)
            {
                this.Add(question);
            }
            else
            {
                this.AddAtIndex(question, index);
            }
            return question;
        }

        public override Question AddNewQuestion(Question question)
        {
            return AddNewQuestion(question, -1, 1);
        }

        public override Question AddNewQuestion(Question question, int index)
        {
            return AddNewQuestion(question, index, 1);
        }

        /// <summary>
        /// Builds a copy from a Question. If the source is a template question, its auditor actions
        /// and area-of-standards entries are copied too.
        /// </summary>
        public override Question AddNewQuestion(Question question, int index, int level)
        {
            AuditChecklistTemplateQuestion assessmentQuestion = AuditChecklistTemplateQuestion.NewAuditChecklistTemplateQuestion(question);
            assessmentQuestion.Level = level;

            if (index < 0)
            {
                this.Add(assessmentQuestion);
            }
            else
            {
                this.AddAtIndex(assessmentQuestion, index);
            }
            return assessmentQuestion;
        }

        public override Question AddNewQuestion(BankQuestion question)
        {
            return AddNewQuestion(question, -1, 1);
        }

        public override Question AddNewQuestion(BankQuestion question, int index)
        {
            return AddNewQuestion(question, index, 1);
        }

        /// <summary>
        /// Besides the question copy, Guidance and Score are copied from the bank question here.
        /// Its area-of-standards entries come across through the factory.
        /// </summary>
        public override Question AddNewQuestion(BankQuestion question, int index, int level)
        {
            AuditChecklistTemplateQuestion assessmentQuestion = AuditChecklistTemplateQuestion.NewAuditChecklistTemplateQuestion(question);
            assessmentQuestion.Level = level;
            //we need to copy the guidance, normally the copy manages it but since we are not holding theQuestion...
            assessmentQuestion.Guidance = question.Guidance;
            assessmentQuestion.Score = question.Score;
            if (index < 0)
            {
                this.Add(assessmentQuestion);
            }
            else
            {
                this.AddAtIndex(assessmentQuestion, index);
            }
            return assessmentQuestion;
        }
        #endregion

        #region Methods for Checking Contains
        /// <summary>
        /// Matches with the items' Equals, not by ID. Use Contains(int) to test by ID.
        /// </summary>
        public bool Contains(AuditChecklistTemplateQuestion item)
        {
            foreach (AuditChecklistTemplateQuestion existingItem in this.List)
            {
                if (existingItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (AuditChecklistTemplateQuestion existingItem in this.List)
            {
                if (existingItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches only the deleted list, so a question removed from the live list is still found
        /// here.
        /// </summary>
        public bool ContainsDeleted(AuditChecklistTemplateQuestion item)
        {
            foreach (AuditChecklistTemplateQuestion deletedItem in deletedList)
            {
                if (deletedItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AuditChecklistTemplateQuestion deletedItem in this.deletedList)
            {
                if (deletedItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Allows sort, find and edit, and marks the collection as a child of its template.
        /// </summary>
        private AuditChecklistTemplateQuestionsCollection()
        {
            this.AllowSort = true;
            this.AllowFind = true;
            this.AllowEdit = true;
            MarkAsChild();
        }

        internal static AuditChecklistTemplateQuestionsCollection NewAuditChecklistTemplateQuestionsCollection()
        {
            return new AuditChecklistTemplateQuestionsCollection();
        }

        /// <summary>
        /// The list comes from Session2 using criteria built from the parent's ID. The "as" cast
        /// gives null if another type comes back.
        /// </summary>
        internal static AuditChecklistTemplateQuestionsCollection GetAuditChecklistTemplateQuestionsCollection(AuditChecklistTemplate parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditChecklistTemplateQuestionsCollection;
        }
        #endregion

        #region Data Access
        protected override void DataPortal_Fetch(object criteria)
        {
            AuditChecklistTemplateQuestionsCollection.Criteria crit =
                (AuditChecklistTemplateQuestionsCollection.Criteria)criteria;
            Fetch(crit.ParentID);
        }

        /// <summary>
        /// Each row becomes one question through GetAuditChecklistTemplateQuestion, which also
        /// fetches that question's two child collections. CalculateNumbers runs only after all rows
        /// are in the list.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(
                        connection, "SelectAuditChecklistTemplateQuestionsByAuditChecklistTemplateIDOnAuditChecklistTemplateID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(AuditChecklistTemplateQuestion.GetAuditChecklistTemplateQuestion(reader));
                            CalculateNumbers();
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Carries the parent template's ID, -1 until the constructor sets it.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            private int parentID = -1;

            public int ParentID
            {
                get { return parentID; }
            }

            public Criteria(int parentID)
                : base(typeof(AuditChecklistTemplateQuestionsCollection))
            {
                this.parentID = parentID;
            }
        }

        #endregion
    }
}
