/*
 * Keeps the auditor actions of one audit checklist template question as a CSLA child list whose
 * AddNewAuditorAction overloads create AuditChecklistTemplateQuestionAuditorAction items. Each
 * overload builds a blank item or a copy of an AuditorAction or BankAuditorAction. It appends the
 * item when the index is negative and inserts it at that index otherwise. The bulk Add feeds each
 * action of another collection through the copy path. A stored list is loaded by sending a
 * Criteria with the template question ID through Session2, ending in DataPortal_Fetch and a stored
 * procedure keyed by that ID.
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

//This file represents the business logic regarding the AuditChecklistTemplateQuestionAuditorActionsCollection class

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public partial class AuditChecklistTemplateQuestionAuditorActionsCollection : AuditorActionsCollection
    {
        #region AuditorActionsCollection overrides

        #region Properties

        /// <summary>
        /// Hides the base indexer so callers get the template item type; an item of another type
        /// reads as null through the as cast.
        /// </summary>
        public new AuditChecklistTemplateQuestionAuditorAction this[int index] { get { return this.List[index] as AuditChecklistTemplateQuestionAuditorAction; } }

        #endregion

        #region Methods

        #region insertion

        /// <summary>
        /// Each action in the source is copied into a new template item and appended; the source
        /// collection is not changed. BeginUpdate and EndUpdate bracket the loop.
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
        /// Uses -1 so the new blank action is appended.
        /// </summary>
        public override AuditorAction AddNewAuditorAction()
        {
            return AddNewAuditorAction(-1);
        }

        /// <summary>
        /// Negative index means append with Add; otherwise AddAtIndex places the item there, e.g.
        /// index 2 makes it the third entry. The new action is returned for the caller to fill in.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(int index)
        {
            AuditChecklistTemplateQuestionAuditorAction action = AuditChecklistTemplateQuestionAuditorAction.NewAuditChecklistTemplateQuestionAuditorAction();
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
        /// The passed action only supplies values; a new template item built from it is what gets
        /// appended.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(AuditorAction auditorAction)
        {
            return AddNewAuditorAction(auditorAction, -1);
        }

        /// <summary>
        /// Same append-or-insert rule as the blank overload, applied to a copy of the given action.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(AuditorAction auditorAction, int index)
        {
            AuditChecklistTemplateQuestionAuditorAction action = AuditChecklistTemplateQuestionAuditorAction.NewAuditChecklistTemplateQuestionAuditorAction(auditorAction);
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

        public override AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction)
        {
            return AddNewAuditorAction(auditorAction, -1);
        }

        /// <summary>
        /// Copies a bank action into a new template item and places it by the same negative-index
        /// rule.
        /// </summary>
        public override AuditorAction AddNewAuditorAction(BankAuditorAction auditorAction, int index)
        {
            AuditChecklistTemplateQuestionAuditorAction action = AuditChecklistTemplateQuestionAuditorAction.NewAuditChecklistTemplateQuestionAuditorAction(auditorAction);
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
        /// Compares with Equals against the live items only; a removed action is found by
        /// ContainsDeleted instead.
        /// </summary>
        public bool Contains(AuditChecklistTemplateQuestionAuditorAction item)
        {
            foreach (AuditChecklistTemplateQuestionAuditorAction a in this.List)
            {
                if (a.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first live item with the given ID; an empty list gives false.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (AuditChecklistTemplateQuestionAuditorAction a in this.List)
            {
                if (a.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks in deletedList, the CSLA list of removed child items kept until the parent saves
        /// so their rows can be deleted.
        /// </summary>
        public bool ContainsDeleted(AuditChecklistTemplateQuestionAuditorAction item)
        {
            foreach (AuditChecklistTemplateQuestionAuditorAction a in this.deletedList)
            {
                if (a.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ID match over the removed items only.
        /// </summary>
        public bool ContainsDeleted(int ID)
        {
            foreach (AuditChecklistTemplateQuestionAuditorAction a in this.deletedList)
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
        /// Private, so lists are made only by the static factories; MarkAsChild ties saving to the
        /// parent template question, and the Allow flags enable sorting, finding and editing.
        /// </summary>
        private AuditChecklistTemplateQuestionAuditorActionsCollection()
            : base()
        {
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            this.MarkAsChild();
        }

        internal static AuditChecklistTemplateQuestionAuditorActionsCollection NewAuditChecklistTemplateQuestionAuditorActionsCollection()
        {
            return new AuditChecklistTemplateQuestionAuditorActionsCollection();
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Sends only the parent template question's ID; the as cast yields null if GetList returns
        /// any other type.
        /// </summary>
        internal static AuditChecklistTemplateQuestionAuditorActionsCollection GetAuditChecklistTemplateQuestionAuditorActionsCollection(AuditChecklistTemplateQuestion parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditChecklistTemplateQuestionAuditorActionsCollection;
        }

        #endregion

        #endregion

        #region Data Access

        #region Fetch

        #region Criteria

        /// <summary>
        /// Carries the parent template question ID to DataPortal_Fetch.
        /// </summary>
        [Serializable]
        private class Criteria: CSLA.CriteriaBase
        {
            public Criteria(int parentID) : base(typeof(AuditChecklistTemplateQuestionAuditorActionsCollection)) 
            {
                ParentID = parentID;
            }

            public int ParentID { get; private set; }
        }

        #endregion

        /// <summary>
        /// The as cast turns criteria of another type into null, and reading ParentID then throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            this.Fetch((criteria as Criteria).ParentID);
        }

        private void Fetch(int parentID)
        {
            // The finally block closes the connection even when the procedure or a read throws.
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper h = AdoHelper.CreateHelper(this.Provider);
                    // The template question ID is the procedure's only argument; SafeDataReader
                    // reads null columns as default values.
                    using (SafeDataReader reader = new SafeDataReader(h.ExecuteReader(connection,
                        "SelectAuditChecklistTemplateQuestionAuditorActionsByTemplateQuestionID", parentID)))
                    {
                        while (reader.Read())
                        {
                            // Adds one template action per row in result order; an empty result
                            // leaves the list empty.
                            List.Add(AuditChecklistTemplateQuestionAuditorAction.GetAuditChecklistTemplateQuestionAuditorAction(reader));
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
