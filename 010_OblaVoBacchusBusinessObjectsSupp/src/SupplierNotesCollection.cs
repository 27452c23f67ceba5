/*
 * Holds a supplier's notes as a child list. The factory fetches by supplier ID through Session2
 * and a private Criteria, and the fetch reads each stored procedure row into a SupplierNote. It
 * then sets the base mLazyLoaded flag on the returned list. Add and Remove check Contains by
 * Equals first. The AddNewSupplierNote overloads create notes stamped with the current user's ID
 * and full name.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using System.Data;
using CSLA.Data;
using CSLA.Core;
using System.Collections.Generic;
using OblaVo.CSLAUtils.Session;
using System.Security;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierNotesCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods
        public SupplierNote this[int index]
        {
            get { return List[index] as SupplierNote; }
        }

        /// <summary>
        /// Skips an item already present by Equals, so the same note is not listed twice.
        /// </summary>
        public void Add(SupplierNote item)
        {
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Both text and subject start empty, so the note fails the text rule until text is set.
        /// </summary>
        public SupplierNote AddNewSupplierNote()
        {
            return AddNewSupplierNote(string.Empty, string.Empty);
        }

        /// <summary>
        /// The subject defaults to an empty string.
        /// </summary>
        public SupplierNote AddNewSupplierNote(string noteText)
        {
            return AddNewSupplierNote(string.Empty, noteText);
        }

        /// <summary>
        /// The creator ID and name come from the current identity, and the note is added through
        /// Add before it is returned.
        /// </summary>
        public SupplierNote AddNewSupplierNote(string noteSubject, string noteText)
        {
            SupplierNote note = SupplierNote.NewSupplierNote();
            note.NoteText = noteText;
            note.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            note.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
            note.NoteSubject = noteSubject;
            this.Add(note);
            return note;
        }

        /// <summary>
        /// An item not in the list is ignored.
        /// </summary>
        public void Remove(SupplierNote item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Returns right after the removal, so the loop does not go on over a changed list; an
        /// unknown ID does nothing.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (SupplierNote note in List)
            {
                if (note.ID.Equals(ID))
                {
                    Remove(note);
                    return;
                }
            }
        }

        public bool Contains(SupplierNote item)
        {
            foreach (SupplierNote note in this.List)
            {
                if (note.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (SupplierNote note in this.List)
            {
                if (note.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches the base class's deletedList by Equals; the ID overload below compares IDs.
        /// </summary>
        public bool ContainsDeleted(SupplierNote item)
        {
            foreach (SupplierNote note in deletedList)
            {
                if (note.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (SupplierNote note in deletedList)
            {
                if (note.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Sorting and finding are enabled, and the list is marked as a child of its supplier.
        /// </summary>
        private SupplierNotesCollection()
        {
            // require use of factory methods

            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns an empty list without a fetch.
        /// </summary>
        internal static SupplierNotesCollection NewSupplierNotesCollection()
        {
            return new SupplierNotesCollection();
        }

        /// <summary>
        /// Session2 receives a Criteria that carries the supplier ID, and DataPortal_Fetch reads it
        /// back. The returned list is then flagged with mLazyLoaded.
        /// </summary>
        internal static SupplierNotesCollection GetSupplierNotesCollection(Supplier parent)
        {
            SupplierNotesCollection list =
                    Session2.Instance().GetList(
                        new Criteria(parent.ID)) as SupplierNotesCollection;

            list.mLazyLoaded = true;
            return list;
        }

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(SupplierNotesCollection))
            {
                mParentID = parentID;
            }
        }

        /// <summary>
        /// Only casts the criteria; the direct cast throws for any other type, and no state is set.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
            Criteria lcrit = (Criteria)criteria;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria clCriteria = criteria as Criteria;

            Fetch(clCriteria.mParentID);
        }

        private void Fetch(Supplier parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Each row is added straight to List, which skips Add's Contains check. The finally closes
        /// the connection even when reading fails, in addition to the using disposal.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection conn = this.CreateConnection())
            {
                conn.Open();
                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper typedHelper =
                        GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(
                        this.Provider);
                    using (SafeDataReader result = new SafeDataReader(
                           typedHelper.ExecuteReader(conn, "SelectSupplierNotesBySupplierIDOnSupplierID", parentID)
                       ))
                    {
                        try
                        {
                            while (result.Read())
                            {
                                List.Add(SupplierNote.GetSupplierNote(result));
                            }
                        }
                        finally
                        {
                            result.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        #endregion
    }
}
