/*
 * Holds a document's notes as a child collection. It skips adding a note that is already present
 * and ignores removal of one it does not hold. It creates new notes stamped with the current user,
 * reports the latest creation date, and can search deletedList as well as the live list. Loading
 * goes through Session2.GetList with a Criteria carrying the document ID, which DataPortal_Fetch
 * turns into a stored-procedure call that adds one note per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CSLA;
using DataAccess = GotDotNet.ApplicationBlocks.Data;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentNotesCollection : GQ.BacchusBusinessCollectionBase {

        #region Constructor

        private DocumentNotesCollection() {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }
        #endregion

        #region Business Methods

        public DocumentNote this[int index] {
            get {
                return List[index] as DocumentNote;
            }
        }


        #endregion

        #region Add methods
        /// <summary>
        /// Adds only when no item already in the list Equals this one, so repeated adds are
        /// ignored.
        /// </summary>
        public void Add(DocumentNote item) {
            if (!Contains(item))
                List.Add(item);
        }


        /// <summary>
        /// The shorter overloads pass empty strings for the parts they omit.
        /// </summary>
        public DocumentNote AddNewDocumentNote() {
            return AddNewDocumentNote(string.Empty, string.Empty);
        }

        public DocumentNote AddNewDocumentNote(string noteText) {
            return AddNewDocumentNote(string.Empty, noteText);
        }
        /// <summary>
        /// Stamps the current user's ID and full name, sets subject and text, then adds the note
        /// through Add. The note is returned so the caller can go on editing it.
        /// </summary>
        public DocumentNote AddNewDocumentNote(string noteSubject, string noteText) {
            DocumentNote newNote = DocumentNote.NewDocumentNote();
            newNote.CreatedByPersonID = GQ.IdentityUtils.GetCurrentUserID();
            newNote.CreatedByPersonName = GQ.IdentityUtils.GetCurrentUserFullName();
            newNote.NoteSubject = noteSubject;
            newNote.NoteText = noteText;
            Add(newNote);
            return newNote;
        }


        #endregion

        #region Remove methods


        /// <summary>
        /// Ignored when the item is not in the list.
        /// </summary>
        public void Remove(DocumentNote item) {
            if (Contains(item))
                List.Remove(item);
        }
        /// <summary>
        /// Removes the first note with the given ID; does nothing when none matches. Returning
        /// right after Remove also avoids iterating on over the list it just changed.
        /// </summary>
        public void Remove(int ID) {
            foreach (DocumentNote documentNote in List) {
                if (documentNote.ID.Equals(ID)) {
                    Remove(documentNote);
                    return;
                }
            }
        }
        /// <summary>
        /// Scans every note for the latest DateCreatedDateTime and formats it with "g". An empty
        /// collection, or one whose notes are all dated DateTime.MinValue, gives an empty string.
        /// </summary>
        public string LastNoteDate {
            get {
                DateTime latestDate = DateTime.MinValue;
                foreach (DocumentNote item in List) {
                    if (item.DateCreatedDateTime.CompareTo(latestDate) > 0) {
                        latestDate = item.DateCreatedDateTime;
                    }
                }
                return (latestDate != DateTime.MinValue) ? latestDate.ToString("g") : string.Empty;
            }
        }

        #endregion

        #region Contains methods

        /// <summary>
        /// Matches with Equals; the int overload matches on ID instead.
        /// </summary>
        public bool Contains(DocumentNote item) {
            foreach (DocumentNote documentNote in List) {
                if (documentNote.Equals(item))
                    return true;
            }
            return false;
        }
        public bool Contains(int ID) {
            foreach (DocumentNote documentNote in List) {
                if (documentNote.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same checks as Contains, but over deletedList.
        /// </summary>
        public bool ContainsDeleted(DocumentNote item) {
            foreach (DocumentNote documentNote in deletedList) {
                if (documentNote.Equals(item))
                    return true;
            }
            return false;
        }
        public bool ContainsDeleted(int ID) {
            foreach (DocumentNote documentNote in deletedList) {
                if (documentNote.ID.Equals(ID))
                    return true;
            }
            return false;
        }


        #endregion

        #region Factory Methods

        internal static DocumentNotesCollection NewDocumentNotesCollection() {
            return new DocumentNotesCollection();
        }

        /// <summary>
        /// Fetches through Session2 with the parent's DocumentID; yields null if the result is not
        /// a DocumentNotesCollection.
        /// </summary>
        internal static DocumentNotesCollection GetDocumentNotesCollection(Document parent) {
            return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(parent.DocumentID)) as DocumentNotesCollection;
        }
        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public int mParentID = -1;

            public Criteria(int parentID)
                : base(typeof(DocumentNotesCollection))
            {
                mParentID = parentID;
            }
        }

        /// <summary>
        /// The data portal calls this with the Criteria built in GetDocumentNotesCollection; it
        /// loads by the parent ID carried there.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria) {
            Criteria colCriteria = criteria as Criteria;
            Fetch(colCriteria.mParentID);
        }
        private void Fetch(Document parent) {
            Fetch(parent.DocumentID);
        }
        /// <summary>
        /// Runs SelectDocumentNotesByDocumentIDOnDocumentID with the document ID and appends one
        /// DocumentNote per row directly to List, bypassing the duplicate check in Add. The finally
        /// blocks close the reader and the connection even when a row fails to load.
        /// </summary>
        private void Fetch(int parentID) {
            using (IDbConnection cn = CreateConnection()) {
                cn.Open();
                try {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
                    using (CSLA.Data.SafeDataReader reader = new CSLA.Data.SafeDataReader(helper.ExecuteReader(cn, "SelectDocumentNotesByDocumentIDOnDocumentID", parentID))) {
                        try {
                            while (reader.Read()) {
                                List.Add(DocumentNote.GetDocumentNote(reader));
                            }
                        }
                        finally {
                            reader.Close();
                        }
                    }
                }
                finally {
                    cn.Close();
                }
            }
        }
        #endregion
    }
}
