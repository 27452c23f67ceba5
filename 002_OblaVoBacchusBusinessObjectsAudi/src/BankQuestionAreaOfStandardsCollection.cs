/*
 * Child collection of BankQuestionAreaOfStandard items for one bank question. The New overrides
 * supply the bank-specific item type to the Add methods of QuestionAreaOfStandardsCollection.
 * Loading goes through Session2 with a criteria holding the parent ID and reaches
 * DataPortal_Fetch. That fetch runs SelectBankQuestionAreaOfStandardsByQuestionID and adds one
 * item for each returned row.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class BankQuestionAreaOfStandardsCollection : QuestionAreaOfStandardsCollection
    {
        /// <summary>
        /// Hides the base indexer to return the bank type; an item of another type comes back as
        /// null.
        /// </summary>
        public new BankQuestionAreaOfStandard this[int index] => List[index] as BankQuestionAreaOfStandard;

        #region Business Methods

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard()
        {
            return BankQuestionAreaOfStandard.NewBankQuestionAreaOfStandard();
        }

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard(int areaOfStandardID)
        {
            return BankQuestionAreaOfStandard.NewBankQuestionAreaOfStandard(areaOfStandardID);
        }

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard(QuestionAreaOfStandard questionAreaOfStandard)
        {
            return BankQuestionAreaOfStandard.NewBankQuestionAreaOfStandard(questionAreaOfStandard);
        }

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard(ROAreaOfStandard areaOfStandard)
        {
            return BankQuestionAreaOfStandard.NewBankQuestionAreaOfStandard(areaOfStandard);
        }

        #endregion

        #region Constructors

        private BankQuestionAreaOfStandardsCollection()
        {
            // Sorting, finding and editing are enabled for bound lists, and MarkAsChild makes the
            // collection saved through its parent question.
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        internal static BankQuestionAreaOfStandardsCollection NewBankQuestionAreaOfStandardsCollection()
        {
            return new BankQuestionAreaOfStandardsCollection();
        }

        internal static BankQuestionAreaOfStandardsCollection GetBankQuestionAreaOfStandardsCollection(
            BankQuestion parent)
        {
            // The as-cast yields null if Session2 returns a list of another type.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as BankQuestionAreaOfStandardsCollection;
        }

        #endregion

        #region Client-Server Transfer

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria argCriteria = criteria as Criteria;
            // Criteria must be this class's Criteria; any other object makes argCriteria null, and
            // reading ParentID then throws.
            Fetch(argCriteria.ParentID);
        }

        /// <summary>
        /// The parent-based overloads only forward the parent's ID to Fetch(int).
        /// </summary>
        private void Fetch(Question parent)
        {
            Fetch(parent.ID);
        }

        private void Fetch(BankQuestion parent)
        {
            Fetch(parent.ID);
        }

        protected void Fetch(int parentID)
        {
            using (var connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    var helper = AdoHelper.CreateHelper(Provider);
                    // The parent ID is passed as the procedure's only parameter value.
                    using (var reader = new SafeDataReader(helper.ExecuteReader(connection,
                        "SelectBankQuestionAreaOfStandardsByQuestionID", parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Rows are added straight to List, which bypasses the ID duplicate
                                // check in Add; each item is marked old by its own Fetch.
                                List.Add(BankQuestionAreaOfStandard.GetBankQuestionAreaOfStandard(reader));
                            }
                        }
                        finally
                        {
                            // The reader and connection are closed in finally blocks even if
                            // reading throws, and the using blocks then dispose them.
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

        #endregion

        #region Data Access Operations

        [Serializable]
        protected class Criteria : CriteriaBase
        {
            /// <summary>
            /// The setter is private, so the parent ID is fixed when the criteria is constructed.
            /// </summary>
            public int ParentID { get; private set; }

            public Criteria(int parentID) : base(typeof(BankQuestionAreaOfStandardsCollection))
            {
                ParentID = parentID;
            }
        }

        #endregion
    }
}
