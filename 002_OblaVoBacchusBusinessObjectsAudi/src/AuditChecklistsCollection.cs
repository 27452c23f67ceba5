/*
 * Child collection holding an Audit's checklists. Add skips items already present by Equals and
 * registers each added item with the collection, while Remove unregisters before removing. Copying
 * another collection adds a new checklist built from each source item rather than sharing them.
 * Lookups by item or ID cover the live list and the base class's deleted list. Loading runs a
 * stored procedure by parent audit ID and appends rows straight to the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable()]
    public class AuditChecklistsCollection : BacchusBusinessCollectionBase
    {
        #region Add & Remove methods

        internal void Add(AuditChecklistsCollection existingChecklists)
        {
            // Each source checklist is copied with NewAuditChecklist, so the two collections never
            // share objects.
            foreach (AuditChecklist item in existingChecklists) {
                Add(AuditChecklist.NewAuditChecklist(item));
            }
        }

        /// <summary>
        /// Hides the base Add; an item equal to one already held is ignored, so it is never
        /// registered twice.
        /// </summary>
        public new void Add(AuditChecklist item)
        {
            if (!this.Contains(item))
            {
                List.Add(item);
                item.Register(this);
            }

        }

        /// <summary>
        /// Each AddNewAuditChecklist overload builds a checklist (blank, copied from a checklist,
        /// or from a template) and adds it through Add so it is registered.
        /// </summary>
        public AuditChecklist AddNewAuditChecklist() {
            AuditChecklist item = AuditChecklist.NewAuditChecklist();
            Add(item);
            return item;
        }

        public AuditChecklist AddNewAuditChecklist(AuditChecklist existing) {
            AuditChecklist item = AuditChecklist.NewAuditChecklist(existing);
            Add(item);
            return item;
        }

        public AuditChecklist AddNewAuditChecklist(AuditChecklistTemplate template) {
            AuditChecklist item = AuditChecklist.NewAuditChecklist(template);
            Add(item);
            return item;
        }

        public new void Remove(AuditChecklist item)
        {
            // Unregistered before leaving the list, reversing what Add did.
            item.Unregister(this);
            this.List.Remove(item);
        }

        public void Remove(int ID)
        {
            foreach (AuditChecklist item in List)
            {
                // Only the first checklist with the ID is removed. Returning at once also stops
                // the foreach from going on after the list has changed, and a missing ID does
                // nothing.
                if (item.ID.Equals(ID))
                {
                    Remove(item);
                    return;
                }
            }
        }
        #endregion

        internal bool ContainsPredefinedResponseQuestions {
            get {
                // True when any checklist reports predefined-response questions; false for an
                // empty collection.
                return List.Cast<AuditChecklist>().Any(c => c.ContainsPredefinedResponseQuestions);
            }
        }

        ///<summary>
        ///Determines whether the collection contains the item
        ///<param name="item">Item to be searched for in the collection</param>
        /// </summary>
        public bool Contains(AuditChecklist item)
        {
            foreach (AuditChecklist checklist in List)
            {
                if (checklist.Equals(item))
                    return true;
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (AuditChecklist item in List)
            {
                if (item.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(AuditChecklist item)
        {
            // Searches deletedList, inherited from the base collection, not the live list.
            foreach (AuditChecklist checklist in deletedList)
            {
                if (checklist.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (AuditChecklist item in deletedList)
            {
                if (item.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int parentID) : base(typeof(AuditChecklistsCollection))
            {
                mParentID = parentID;
            }
            public int mParentID = -1;
        }

        public AuditChecklist this[int index]
        {
            // The "as" cast yields null for an entry that is not an AuditChecklist instead of
            // throwing.
            get { return List[index] as AuditChecklist; }
        }

        public AuditChecklist AuditChecklistByID(int id)
        {
            // Returns the first checklist with the ID, or null when none matches.
            foreach (AuditChecklist item in List)
            {
                if (item.ID.Equals(id))
                    return item;
            }
            return null;
        }

        #region Constructor

        private AuditChecklistsCollection()
        {
            this.AllowSort = true;
            this.AllowFind = true;
            // Marked as a child, so it is saved through its parent audit rather than on its own.
            this.MarkAsChild();
        }

        internal Audit GetParentAudit()
        {
            // Null when the parent is not an Audit.
            return (this.Parent as Audit);
        }

        #endregion

        #region Factory methods

        internal static AuditChecklistsCollection NewAuditChecklistsCollection()
        {
            return new AuditChecklistsCollection();
        }

        internal static AuditChecklistsCollection GetAuditChecklistsCollection(Audit parent)
        {
            // Goes through the session by the parent audit's ID; the parent must already have its
            // ID.
            return CSLAUtils.Session.Session2.Instance().GetList(new AuditChecklistsCollection.Criteria(parent.ID)) as AuditChecklistsCollection;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            var c = (criteria as AuditChecklistsCollection.Criteria);
            Fetch(c.mParentID);
        }

        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection()) {
                connection.Open();

                try
                {
                    var helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectAuditChecklistsByAuditIDonAuditID", new object[] { parentID }))) {
                        try
                        {
                        while (reader.Read())
                        {
                            // Rows are appended to List directly, bypassing Add, so loaded
                            // checklists skip the duplicate check and the Register call.
                            List.Add(AuditChecklist.GetAuditChecklist(reader));
                        }
                        }
                        finally
                        {
                            // The reader and connection are closed in finally blocks and also
                            // disposed by their using statements.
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

    }
}
