/*
 * Holds the notes attached to one approval cycle as a child collection. Notes arrive either from
 * the database through Fetch, which runs a stored procedure keyed on the parent cycle's ID and
 * appends each row, or through the Add overloads, which build a note and pass it to Add(item),
 * where a note already present by Equals is skipped. Lookups scan either the live List or the
 * inherited deletedList from start to end, matching by Equals or by ID. The constructor is
 * private, so instances come only from the two internal factory methods.
 */
using System;
using System.Data;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class ApprovalCycleNotesCollection : BacchusBusinessCollectionBase
    {
        #region Constructor

        #region Public Methods

        #region List

        /// <summary>
        /// Casts the untyped list entry at this position to ApprovalCycleNote.
        /// </summary>
        public ApprovalCycleNote this[int index]
        {
            get
            {
                return (ApprovalCycleNote)List[index];
            }
        }



        /// <summary>
        /// Duplicate guard: a note that Contains already finds by Equals is ignored without any
        /// error.
        /// </summary>
        public void Add(OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote item)
        {
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Builds a note from explicit creator ID and date text; unlike AddNewApprovalCycleNote, it
        /// leaves the creator name unset and does not return the note.
        /// </summary>
        public void Add(string text, int creatorID, string dateCreated)
        {
            ApprovalCycleNote note = ApprovalCycleNote.NewApprovalCycleNote();
            note.DateCreated = dateCreated;
            note.CreatedByPersonID = creatorID;
            note.NoteText = text;
            Add(note);
        }

        /// <summary>
        /// The shorter overloads forward to the two-argument form, using empty strings for the
        /// missing subject and text.
        /// </summary>
        public ApprovalCycleNote AddNewApprovalCycleNote()
        {
            return AddNewApprovalCycleNote(string.Empty, string.Empty);
        }

        public ApprovalCycleNote AddNewApprovalCycleNote(string noteText)
        {
            return AddNewApprovalCycleNote(string.Empty, noteText);
        }

        /// <summary>
        /// Stamps the note with the current user's ID and full name but leaves DateCreated unset,
        /// and returns the same instance it added so the caller can keep editing it.
        /// </summary>
        public ApprovalCycleNote AddNewApprovalCycleNote(string noteSubject, string noteText)
        {
            ApprovalCycleNote note = ApprovalCycleNote.NewApprovalCycleNote();
            note.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            note.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();

            note.NoteSubject = noteSubject;
            note.NoteText = noteText;

            Add(note);
            return note;
        }


        /// <summary>
        /// Removing a note that is not in the list does nothing.
        /// </summary>
        public void Remove(OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote item)
        {
            if (this.Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Removes only the first note with a matching ID, then returns at once so the foreach does
        /// not continue over a list it has just changed.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote existing in List)
            {
                if (existing.ID.Equals(ID))
                {
                    Remove(existing);
                    return;
                }
            }

        }

        #endregion

        #region Contains

        public bool Contains(OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote item)
        {
            foreach (OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote existing in List)
            {
                if (existing.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote existing in List)
            {
                if (existing.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Contains Deleted

        /// <summary>
        /// Same checks as Contains, but over the inherited deletedList instead of the live List.
        /// </summary>
        public bool ContainsDeleted(OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote item)
        {
            foreach (OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote existing in deletedList)
            {
                if (existing.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycleNote existing in deletedList)
            {
                if (existing.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #endregion

        #region Private Constructor(s)

        /// <summary>
        /// MarkAsChild flags the collection as a child, so it is saved through its parent rather
        /// than on its own.
        /// </summary>
        private ApprovalCycleNotesCollection()
        { /* require use of factory methods */
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #endregion

        #region Factory Methods

        internal static ApprovalCycleNotesCollection NewApprovalCycleNotesCollection()
        {
            return new ApprovalCycleNotesCollection();
        }

        /// <summary>
        /// Loads through the session with a Criteria carrying the parent cycle's ID; the as cast
        /// yields null if GetList returns any other type.
        /// </summary>
        internal static ApprovalCycleNotesCollection GetApprovalCycleNotesCollection(
            ApprovalCycle parent)
        {
            return Session2.Instance()
                .GetList(new Criteria(parent.ID)) as ApprovalCycleNotesCollection;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Carries only the parent cycle ID, and hands the collection type to CriteriaBase so the
        /// fetch is routed to this class.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            #region Constructor

            public Criteria(int parentID) :
                base(typeof(ApprovalCycleNotesCollection))
            {
                mParentID = parentID;
            }
            #endregion

            #region Member Vars

            public int mParentID = -1;
            #endregion
        }

        /// <summary>
        /// Uses a direct cast, so criteria of any other type throws InvalidCastException instead of
        /// fetching.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            Fetch(crit.mParentID);

        }

        private void Fetch(ApprovalCycle parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Each row read is added straight to List, so rows skip the duplicate check in Add; the
        /// inner finally closes the reader and the outer one closes the connection, even when a
        /// read throws.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks
                        .Data.AdoHelper.CreateHelper(Provider);

                    using (CSLA.Data.SafeDataReader dr =
                        new CSLA.Data.SafeDataReader(helper.ExecuteReader(
                            cn,
                            "SelectApprovalCycleNotesByApprovalCycleIDOnApprovalCycleID",
                            parentID
                            )))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                List.Add(ApprovalCycleNote.GetApprovalCycleNote(dr));
                            }

                        }
                        finally
                        {
                            dr.Close();
                        }

                    }
                }
                finally
                {
                    cn.Close();
                }


            }
        }
        #endregion
    }
}
