/*
 * Holds the auditor actions of one audit checklist question as a CSLA child list whose
 * AddNewAuditorAction overloads create AuditChecklistQuestionAuditorAction items. Each overload
 * builds a blank item or a copy of an AuditorAction or BankAuditorAction, then appends or inserts
 * it. The bulk Add runs the copy overload for each action of another collection. Contains and
 * ContainsDeleted search the live items and the removed-items list, by Equals or by ID. Stored
 * actions are loaded through Session2 with a Criteria holding the question ID, which reaches
 * DataPortal_Fetch and one stored procedure call.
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

using BACO = OblaVo.Bacchus.BusinessObjects.Common;

//This file represents the business logic regarding the AuditChecklistQuestionAuditorActionsCollection class

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public partial class AuditChecklistQuestionAuditorActionsCollection : AuditorActionsCollection
    {
        #region AuditorActionsCollection overrides

        #region Properties

        /// <summary>
        /// Hides the base indexer to return the audit checklist item type; an item of another type
        /// reads as null through the as cast.
        /// </summary>
        public new AuditChecklistQuestionAuditorAction this[int index] { get { return this.List[index] as AuditChecklistQuestionAuditorAction; } }

        #endregion

        #region Methods

        #region insertion

        /// <summary>
        /// Copies rather than moves: each source action goes through the copy factory and the new
        /// item is appended, so the source collection keeps its own items. BeginUpdate and
        /// EndUpdate bracket the loop.
        /// </summary>
        internal override void Add(AuditorActionsCollection auditorActionsCollection)
        {
            BeginUpdate();
            foreach (AuditorAction aa in auditorActionsCollection)
            {
                AddNewAuditorAction(aa, -1);
            }
            EndUpdate();
        }

        /// <summary>
        /// Passes -1, which the index overload treats as append.
        /// </summary>
        public override AuditorAction AddNewAuditorAction()
        {
            return AddNewAuditorAction(-1);
        }

        /// <summary>
        /// A negative index appends with Add; zero or more inserts with AddAtIndex, e.g. index 0
        /// puts the new action first. The created action is returned so the caller can fill it in.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(int index)
        {
            AuditChecklistQuestionAuditorAction action = AuditChecklistQuestionAuditorAction.NewAuditChecklistQuestionAuditorAction();
            if (index < 0)
            {
                Add(action);
            }
            else
            {
                AddAtIndex(action, index);
            }

            return action;
        }

        /// <summary>
        /// Builds a new item from the passed action and appends that item; the passed action itself
        /// is never placed in this list.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(AuditorAction auditorAction)
        {
            return AddNewAuditorAction(auditorAction, -1);
        }

        public override AuditorAction AddNewAuditorAction(AuditorAction auditorAction, int index)
        {
            AuditChecklistQuestionAuditorAction action = AuditChecklistQuestionAuditorAction.NewAuditChecklistQuestionAuditorAction(auditorAction);
            if (index < 0)
            {
                Add(action);
            }
            else
            {
                AddAtIndex(action, index);
            }
            return action;
        }

        /// <summary>
        /// Bank actions use their own factory overload, but the item stored is still an
        /// AuditChecklistQuestionAuditorAction, appended because of the -1.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction)
        {
            return AddNewAuditorAction(auditorAction, -1);
        }

        public override AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction, int index)
        {
            AuditChecklistQuestionAuditorAction action = AuditChecklistQuestionAuditorAction.NewAuditChecklistQuestionAuditorAction(auditorAction);
            if (index < 0)
            {
                Add(action);
            }
            else
            {
                AddAtIndex(action, index);
            }
            return action;
        }

        #endregion

        #region Searching

        /// <summary>
        /// Walks the live items only, so an action already removed and waiting in deletedList is
        /// not found here; ContainsDeleted covers that list.
        /// </summary>
        public bool Contains(AuditChecklistQuestionAuditorAction item)
        {
            foreach (AuditChecklistQuestionAuditorAction a in this.List)
            {
                if (a.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true on the first item whose ID equals the given value, false for an empty list.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (AuditChecklistQuestionAuditorAction a in this.List)
            {
                if (a.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, where CSLA keeps child items removed from the list until the
        /// parent saves so their rows can be deleted.
        /// </summary>
        public bool ContainsDeleted(AuditChecklistQuestionAuditorAction item)
        {
            foreach (AuditChecklistQuestionAuditorAction a in this.deletedList)
            {
                if (a.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AuditChecklistQuestionAuditorAction a in this.deletedList)
            {
                if (a.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #endregion

        #region Constructors

        #region Create

        /// <summary>
        /// Private, so instances come only from the static factories. MarkAsChild ties saving to
        /// the parent question, and the Allow flags enable sorting, finding and editing.
        /// </summary>
        private AuditChecklistQuestionAuditorActionsCollection()
            : base()
        {
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            this.MarkAsChild();
        }

        internal static AuditChecklistQuestionAuditorActionsCollection NewAuditChecklistQuestionAuditorActionsCollection()
        {
            return new AuditChecklistQuestionAuditorActionsCollection();
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Only the parent's ID goes into the Criteria; a result of any other type becomes null
        /// through the as cast.
        /// </summary>
        internal static AuditChecklistQuestionAuditorActionsCollection GetAuditChecklistQuestionAuditorActionsCollection(AuditChecklistQuestion parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditChecklistQuestionAuditorActionsCollection;
        }

        #endregion

        #endregion

        #region Data Access

        #region Fetch

        #region Criteria

        /// <summary>
        /// Carries the parent question ID from the static fetch method to DataPortal_Fetch.
        /// </summary>
        [Serializable]
        private class Criteria: CSLA.CriteriaBase
        {
            public Criteria(int parentID) : base(typeof(AuditChecklistQuestionAuditorActionsCollection)) 
            {
                ParentID = parentID;
            }

            public int ParentID { get; private set; }
        }

        #endregion

        /// <summary>
        /// Casts with as, so criteria of another type leads to a NullReferenceException on the
        /// property access.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            this.Fetch((criteria as Criteria).ParentID);
        }

        private void Fetch(int parentID)
        {
            // Opened here and closed in finally, so the connection is released even if the read
            // throws.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper h = AdoHelper.CreateHelper(this.Provider);
                    // Runs the procedure with the question ID as its only argument; SafeDataReader
                    // turns null columns into default values.
                    using (SafeDataReader reader = new SafeDataReader(h.ExecuteReader(connection,
                        "SelectAuditChecklistQuestionAuditorActionsByQuestionID", parentID)))
                    {
                        while (reader.Read())
                        {
                            // One action per row, in the order returned; no rows leaves the list
                            // empty.
                            List.Add(AuditChecklistQuestionAuditorAction.GetAuditChecklistQuestionAuditorAction(reader));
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
