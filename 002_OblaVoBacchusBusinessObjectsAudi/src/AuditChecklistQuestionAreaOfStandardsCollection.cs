/*
 * Holds the area-of-standard links of one audit checklist question as a CSLA child list. The
 * NewQuestionAreaOfStandard overrides make the base collection build
 * AuditChecklistQuestionAreaOfStandard items. GetAuditChecklistQuestionAreaOfStandardsCollection
 * loads a stored list by passing a Criteria holding the question ID to Session2. That request ends
 * in DataPortal_Fetch, which runs one stored procedure keyed by the question ID and turns each row
 * into a child item.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

using BM = OblaVo.Bacchus.BusinessObjects.Common;

//This file represents the business logic regarding AuditChecklistQuestionAreaOfStandardsCollection

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public partial class AuditChecklistQuestionAreaOfStandardsCollection : QuestionAreaOfStandardsCollection
    {
        #region QuestionAreaOfStandardsCollection overrides

        #region Properties

        /// <summary>
        /// Hides the base indexer so callers get the audit-specific item type; an entry of any
        /// other type comes back as null because of the as cast.
        /// </summary>
        public new AuditChecklistQuestionAreaOfStandard this[int index] { get { return this.List[index] as AuditChecklistQuestionAreaOfStandard; } }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Each NewQuestionAreaOfStandard overload is a hook the base collection calls to build
        /// items, so entries made through these overloads are of the audit checklist kind whichever
        /// source they start from.
        /// </summary>
        public override QuestionAreaOfStandard NewQuestionAreaOfStandard()
        {
            return AuditChecklistQuestionAreaOfStandard.NewAuditChecklistQuestionAreaOfStandard();
        }

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard(int areaOfStandardID)
        {
            return AuditChecklistQuestionAreaOfStandard.NewAuditChecklistQuestionAreaOfStandard(areaOfStandardID);
        }

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard(QuestionAreaOfStandard questionAreaOfStandard)
        {
            return AuditChecklistQuestionAreaOfStandard.NewAuditChecklistQuestionAreaOfStandard(questionAreaOfStandard);
        }

        public override QuestionAreaOfStandard NewQuestionAreaOfStandard(BM.ROAreaOfStandard areaOfStandard)
        {
            return AuditChecklistQuestionAreaOfStandard.NewAuditChecklistQuestionAreaOfStandard(areaOfStandard);
        }

        #endregion

        #region Constructor

        #region Create

        /// <summary>
        /// Private, so lists are made only through the static factories. MarkAsChild means the list
        /// is saved as part of its parent question rather than on its own. The Allow flags enable
        /// sorting, finding and editing.
        /// </summary>
        private AuditChecklistQuestionAreaOfStandardsCollection()
            : base()
        {
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            this.MarkAsChild();
        }

        internal static AuditChecklistQuestionAreaOfStandardsCollection NewAuditChecklistQuestionAreaOfStandardsCollection()
        {
            return new AuditChecklistQuestionAreaOfStandardsCollection();
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Only the parent's ID is used. If GetList yields anything other than this collection
        /// type, the as cast returns null.
        /// </summary>
        internal static AuditChecklistQuestionAreaOfStandardsCollection GetAuditChecklistQuestionAreaOfStandardsCollection(AuditChecklistQuestion parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditChecklistQuestionAreaOfStandardsCollection;
        }

        #endregion

        #endregion

        #region Data Access

        #region Fetch

        #region Criteria
        /// <summary>
        /// Carries the parent question ID to DataPortal_Fetch; the type passed to the base names
        /// this collection as the object to build.
        /// </summary>
        [Serializable]
        protected class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int parentID) : base(typeof(AuditChecklistQuestionAreaOfStandardsCollection))
            {
                ParentID = parentID;
            }

            public int ParentID { get; private set; }
        }

        #endregion

        /// <summary>
        /// Expects the Criteria built by the static fetch method; any other criteria object becomes
        /// null at the cast, and the next line then throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            this.Fetch(crit.ParentID);
        }

        private void Fetch(Question parent)
        {
            this.Fetch(parent.ID);
        }

        private void Fetch(BankQuestion parent)
        {
            this.Fetch(parent.ID);
        }

        // overloadable to allow other child types to generate their respective children
        protected new void Fetch(int parentID)
        {
            // The connection is opened here and closed in the finally block, so it is released
            // even when the procedure or a row read throws; the using block also disposes it.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper h = AdoHelper.CreateHelper(this.Provider);
                    // The procedure gets the parent question ID as its only argument;
                    // SafeDataReader wraps the raw reader so null columns read as default values.
                    using (SafeDataReader reader = new SafeDataReader(h.ExecuteReader(connection,
                        "SelectAuditChecklistQuestionAreaOfStandardsByQuestionID", parentID)))
                    {
                        while (reader.Read())
                        {
                            // Rows are added in the order the procedure returns them; an empty
                            // result leaves the list empty.
                            List.Add(AuditChecklistQuestionAreaOfStandard.GetAuditChecklistQuestionAreaOfStandard(reader));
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

        #endregion

        #endregion
    }
}
