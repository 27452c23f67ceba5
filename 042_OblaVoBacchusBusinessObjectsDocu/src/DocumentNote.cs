/*
 * Represents a note attached to a document, held as a child in DocumentNotesCollection and saved
 * with its parent Document. New notes take an ID from Session2.NewID; loaded notes are filled from
 * a reader row by column name. Before insert or modify, the parent ID is refreshed from the
 * Document in the update arguments. Server defaults fill in the creator and creation date when
 * they are missing, and GetParametersCollection picks the fields to send for each update type.
 * Permissions are fetched per instance from the security service for the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using DataAccess = GotDotNet.ApplicationBlocks.Data;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentNote : GQ.NoteBase {

        #region Business Methods

        /// <summary>
        /// The parent ID doubles as the document ID; it is set from the reader on load and from the
        /// parent Document on save.
        /// </summary>
        public int DocumentID {
            get { return ParentID; }
        }

        public DateTime DateCreatedDateTime {
            get { return DateTimeCreated; }
        }
        /// <summary>
        /// Removes the note through its parent collection; does nothing when Parent is null or not
        /// a DocumentNotesCollection.
        /// </summary>
        public void RemoveFromCollection() {
            DocumentNotesCollection col = Parent as DocumentNotesCollection;
            if (col != null) {
                col.Remove(this);
            }
        }

        #endregion

        #region Constructors

        private DocumentNote() {
            MarkAsChild();
        }

        private DocumentNote(int ID)
            : this() {
            SetID(ID);
        }

        #endregion

        #region Factory Methods

        internal static DocumentNote NewDocumentNote() {
            return new DocumentNote(CSLAUtils.Session.Session2.NewID);
        }

        internal static DocumentNote GetDocumentNote(CSLA.Data.SafeDataReader reader) {
            DocumentNote newObj = new DocumentNote();
            newObj.Fetch(reader);
            return newObj;
        }
        #endregion

        #region Helpers

        #region data access

        /// <summary>
        /// The DocumentID column becomes the parent ID. Version is copied as 8 bytes into
        /// VersionString, starting at offset 0.
        /// </summary>
        protected override void FetchViaColumnNames(CSLA.Data.SafeDataReader reader) {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("DocumentID"));
            mNoteText = reader.GetString("NoteText");
            mNoteSubject = reader.GetString("NoteSubject");
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }
        /// <summary>
        /// Fetches this note's instance-specific permissions using the session and user IDs of the
        /// current thread's identity, which must be a BacchusIdentity or the cast throws.
        /// </summary>
        protected override void ApplySecurity() {
            OblaVo.Bacchus.ServiceClient.SecurityClient SecurityService = OblaVo.Bacchus.ServiceClient.SecurityClient.GetInstance();
            GQ.BacchusIdentity bi = (GQ.BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = SecurityService.GetInstanceSpecificPermissions(
                                        bi.SessionID, this, SecurableObjectType.DocumentNote, bi.UserID, ID);


        }
        protected override void DoInsertUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args) {
            SetParentID((args.Parent as Document).DocumentID);
            base.DoInsertUpdate(helper, args);
        }
        protected override void DoModifyUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args) {
            SetParentID((args.Parent as Document).DocumentID);
            base.DoModifyUpdate(helper, args);
        }
        /// <summary>
        /// Finds the note with this ID in the server-side parent's DocumentNotesCollection; returns
        /// null when there is no parent server object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
            return (parentServerObject != null) ? (parentServerObject as Document).DocumentNotesCollection.ItemByID(ID) : null;
        }
        /// <summary>
        /// Reads subject and text from dbObj into this note; other fields are left as they are, and
        /// nothing happens if dbObj is not a DocumentNote.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj) {
            DocumentNote note = dbObj as DocumentNote;
            if (note != null) {
                mNoteSubject = note.NoteSubject;
                mNoteText = note.NoteText;
            }

        }
        #endregion

        #region Rule checking methods
        /// <summary>
        /// Breaks a rule when the note text is empty or only whitespace. The rule name is prefixed
        /// with the note ID, for example 42NoTextSpecified for ID 42, so each note's rule has its
        /// own name.
        /// </summary>
        protected override void CheckSimpleRules() {
            BrokenRules.Assert(ID + "NoTextSpecified", "You must specify some text in your note", "NoteText", mNoteText.Trim().Length == 0);
            base.CheckSimpleRules();
        }

        #endregion

        #region Server defaults

        /// <summary>
        /// Sets the creator to the current user while it is still -1, and the creation date to the
        /// current local time in "g" format while it is empty; values already set are kept.
        /// </summary>
        protected override void AssignServerDefaults() {
            if (mCreatedByPersonID == -1) {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mDateCreated.IsEmpty) {
                mDateCreated.Text = DateTime.Now.ToString("g");
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
            if (updateType == BusinessBaseUpdateType.Delete) {
                return base.GetParametersCollection(updateType);
            } else {
                System.Collections.ArrayList coll = new System.Collections.ArrayList();
                if (updateType == BusinessBaseUpdateType.Modify) {
                    coll.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
                }
                coll.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1, "Sql"));
                coll.Add(ConnectionFactory.GetParameter("@NoteText", mNoteText.Trim(), string.Empty, "Sql"));
                coll.Add(ConnectionFactory.GetParameter("@NoteSubject", mNoteSubject.Trim(), string.Empty, "Sql"));
                if (updateType == BusinessBaseUpdateType.Insert) {
                    coll.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
                    coll.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                }

                return (System.Data.IDataParameter[])coll.ToArray(typeof(System.Data.IDataParameter));
            }
        }

        #endregion
        #endregion

        #region Rerieval support methods
        protected override CSLA.CriteriaBase NewCriteria() {
            return new Criteria(ID);
        }

        protected override void ReFetch() {
            //doesn't need refetching, since they don't change on the server.
        }

        /// <summary>
        /// The criteria NewCriteria returns, carrying this note's ID.
        /// </summary>
        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {

            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(DocumentNote))
            {
                mID = ID;
            }
        }
        #endregion

        public override string FriendlyName {
            get { return NoteSubject; }
        }
    }
}
