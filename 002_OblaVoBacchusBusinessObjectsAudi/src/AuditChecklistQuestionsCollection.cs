/*
 * Holds the ordered, level-nested questions of one AuditChecklist as a child list. The
 * AddNewQuestion overloads create a blank question, a question copied from a Question, or one
 * copied from a BankQuestion, then append it or insert it at a position. Finding checks and
 * lookups for a question pass through to the parent AuditChecklist and answer false or empty when
 * no such parent is set. Fetch reads all rows for a checklist, builds a question from each, and
 * then renumbers them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
    public class AuditChecklistQuestionsCollection : QuestionsCollection
    {
        #region Business Methods
        public new AuditChecklistQuestion this[int index]
        {
            get { return List[index] as AuditChecklistQuestion; }
        }

        /// <summary>
        /// Indexes 0, 1, 2 and so on go to AddAtIndex, so the copied questions are inserted at the
        /// front in source order ahead of any existing items, keeping their levels. Numbering is
        /// recalculated once at the end rather than per item.
        /// </summary>
        internal override void Add(QuestionsCollection questionsCollection)
        {
            int index = 0;
            foreach (Question question in questionsCollection)
            {
                AddNewQuestion(question, index, question.Level); //we don't want to change the level of each question copied
                ++index;
            }

            CalculateNumbers();
        }

        /// <summary>
        /// An index of -1 means append, and level 1 is the default.
        /// </summary>
        public override Question AddNewQuestion()
        {
            return AddNewQuestion(-1, 1);
        }

        public override Question AddNewQuestion(int index)
        {
            return AddNewQuestion(index, 1);
        }

        public override Question AddNewQuestion(int index, int level)
        {
            AuditChecklistQuestion auditChecklistQuestion = AuditChecklistQuestion.NewAuditChecklistQuestion();
            auditChecklistQuestion.Level = level;
            // Any negative index appends; zero or more inserts at that position.
            if (index < 0) Add(auditChecklistQuestion);
            else AddAtIndex(auditChecklistQuestion, index);

            return auditChecklistQuestion;
        }

        public override Question AddNewQuestion(Question question)
        {
            return AddNewQuestion(question, -1, 1);
        }

        public override Question AddNewQuestion(Question question, int index)
        {
            return AddNewQuestion(question, index, 1);
        }

        public override Question AddNewQuestion(Question question, int index, int level)
        {
            AuditChecklistQuestion auditQuestion = AuditChecklistQuestion.NewAuditChecklistQuestion(question);
            auditQuestion.Level = level;
            // Only the Question overload copies SortOrder; in every overload the level comes from
            // the argument, not the source.
            auditQuestion.SortOrder = question.SortOrder;
            if (index < 0) Add(auditQuestion);
            else AddAtIndex(auditQuestion, index);

            return auditQuestion;
        }

        public override Question AddNewQuestion(BankQuestion question)
        {
            return AddNewQuestion(question, -1, 1);
        }

        public override Question AddNewQuestion(BankQuestion question, int index)
        {
            return AddNewQuestion(question, index, 1);
        }

        public override Question AddNewQuestion(BankQuestion question, int index, int level)
        {
            AuditChecklistQuestion auditQuestion = AuditChecklistQuestion.NewAuditChecklistQuestion(question);
            auditQuestion.Level = level;
            if (index < 0) Add(auditQuestion);
            else AddAtIndex(auditQuestion, index);

            return auditQuestion;
        }

        #region Check HasRaisedFinding methods
        /// <summary>
        /// Children are the contiguous run after the question up to GetLastChildIndex; for a
        /// question at index 2 whose last child is at 5, indices 2 through 5 are checked.
        /// </summary>
        internal bool CheckHasRaisedFinding(AuditChecklistQuestion auditChecklistQuestion, bool checkChildren)
        {
            var questions = new List<AuditChecklistQuestion>();

            questions.Add(auditChecklistQuestion);

            if (checkChildren)
            {
                var currentElementIndex = List.IndexOf(auditChecklistQuestion);
                var lastChildIndex = GetLastChildIndex(currentElementIndex, auditChecklistQuestion.Level);
                for (int i = currentElementIndex + 1; i <= lastChildIndex; i++)
                {
                    questions.Add((AuditChecklistQuestion)List[i]);
                }
            }

            // Any stops at the first question with a finding; the method group binds to the
            // private single-argument overload.
            return questions.Any(CheckHasRaisedFinding);
        }

        /// <summary>
        /// Returns false unless the parent is an AuditChecklist that reports a finding of this type
        /// raised from the question.
        /// </summary>
        internal bool CheckHasRaisedFinding(AuditChecklistQuestion question, AuditFindingType type)
        {
            var auditChecklist = Parent as AuditChecklist;
            return auditChecklist != null && auditChecklist.FindingRaisedFromQuestionExists(question.ID, type);
        }

        private bool CheckHasRaisedFinding(AuditChecklistQuestion auditChecklistQuestion)
        {
            var auditChecklist = Parent as AuditChecklist;
            if (auditChecklist != null)
            {

                return auditChecklist.FindingRaisedFromQuestionExists(auditChecklistQuestion.ID);

            }
            return false;
        }
        #endregion

        #region GetFindings

        /// <summary>
        /// Returns an empty list when the parent is not an AuditChecklist.
        /// </summary>
        public List<IFinding> GetFindingsForQuestion(AuditChecklistQuestion auditChecklistQuestion, Func<IFinding, bool> findingFilter)
        {
            var auditChecklist = Parent as AuditChecklist;
            if (auditChecklist != null) return auditChecklist.GetFindingsForQuestion(auditChecklistQuestion.ID, findingFilter);
            return new List<IFinding>();
        }
        #endregion

        #region Statistics
        /// <summary>
        /// Both counts cast every item to AuditChecklistQuestion and sum the 0/1 flags across the
        /// whole list.
        /// </summary>
        public int QuestionCount { get { return List.Cast<AuditChecklistQuestion>().Sum(p => p.CountAsQuestion); } }
        public int SectionHeaderCount { get { return List.Cast<AuditChecklistQuestion>().Sum(p => p.CountAsCategory); } }
        #endregion

        #endregion

        #region Contains

        /// <summary>
        /// Matches with Equals against live items only; deleted items are searched by
        /// ContainsDeleted.
        /// </summary>
        public bool Contains(AuditChecklistQuestion item)
        {
            foreach (AuditChecklistQuestion question in List)
                if (question.Equals(item)) return true;
            return false;
        }

        /// <summary>
        /// Matches on ID alone, so a new item and a stored one with equal IDs both match.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (AuditChecklistQuestion question in List)
                if (question.ID.Equals(ID)) return true;
            return false;
        }

        /// <summary>
        /// Checks if the collection of deleted objected contains an instance of the object. Used mainly by UI developer to check
        ///  if something has been already deleted or not
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>true if found, otherwise false</returns>
        public bool ContainsDeleted(AuditChecklistQuestion item)
        {
            foreach (AuditChecklistQuestion question in deletedList)
                if (question.Equals(item)) return true;
            return false;
        }

        /// <summary>
        /// Checks if the collection of deleted objected contains an instance of the object. Used mainly by UI developer to check
        ///  if something has been already deleted or not
        /// </summary>
        /// <param name="ID">The ID to look for</param>
        /// <returns>true if found, otherwise false</returns>
        public bool ContainsDeleted(int ID)
        {
            foreach (AuditChecklistQuestion question in deletedList)
                if (question.ID.Equals(ID)) return true;
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Every instance is marked as a child and allows sorting, finding and editing.
        /// </summary>
        private AuditChecklistQuestionsCollection()
            : base()
        {
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            MarkAsChild();
        }

        internal static AuditChecklistQuestionsCollection NewAuditChecklistQuestionsCollection()
        {
            return new AuditChecklistQuestionsCollection();
        }

        /// <summary>
        /// Parent is assigned only after the rows are loaded.
        /// </summary>
        internal static AuditChecklistQuestionsCollection GetAuditChecklistQuestionsCollection(AuditChecklist parent)
        {
            AuditChecklistQuestionsCollection collection = new AuditChecklistQuestionsCollection();
            collection.Fetch(parent);
            collection.Parent = parent;
            return collection;
        }

        /// <summary>
        /// Opens its own connection and reads the questions for the parent's ID; the reader and the
        /// connection are closed in finally blocks even if a row fails.
        /// </summary>
        private void Fetch(AuditChecklist parent)
        {
            using (IDbConnection cnx = CreateConnection())
            {
                cnx.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader dataReader = new SafeDataReader(helper.ExecuteReader(cnx, "SelectAuditChecklistQuestionsByAuditChecklistIDOnAuditChecklistID", parent.ID)))
                    {
                        try
                        {
                            while (dataReader.Read())
                            {
                                // Rows are added straight to List in reader order; each question
                                // also loads its own child collections during its Fetch.
                                List.Add(AuditChecklistQuestion.GetAuditChecklistQuestion(dataReader));
                            }
                            // Numbering runs once, after all rows are in place.
                            CalculateNumbers();
                        }
                        finally
                        {
                            //close reader
                            dataReader.Close();
                        }
                    }
                }
                finally
                {
                    //close connection
                    cnx.Close();
                }
            }
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Carries no fields; loading goes through the parent passed to Fetch.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(AuditChecklistQuestionsCollection))
            { }
        }
        #endregion
    }
}
