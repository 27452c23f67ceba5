/*
 * Represents one note attached to an audit as a child business object. A note is loaded from a
 * data reader row and saved through parameter arrays built for each update type. A new note gets
 * an ID from Session2.NewID at construction; a fetched note overwrites it with the stored ID,
 * loads its instance permissions and is marked old. Validation checks the subject length and that
 * the text is not empty, and server defaults fill in the creator and creation date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using System.Threading;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Summary description for AuditNote.
    /// </summary>
    [Serializable()]
    public class AuditNote : NoteBase, INote
    {

        #region Constants
        /// <summary>
        /// Maximum subject length, counted after trimming and enforced in CheckSimpleRules.
        /// </summary>
        private const int SubjectLength = 200;
        #endregion

        #region constructors and factory methods
        /// <summary>
        /// Every construction path, fetch included, marks the note as a child and gives it a fresh
        /// session ID. FetchViaColumnNames later replaces that ID with the stored one.
        /// </summary>
        private AuditNote()
        {
            MarkAsChild();
            SetID(Session2.NewID);
        }

        private AuditNote(string noteText)
            : this()
        {
            mNoteText = noteText;
        }

        /// <summary>
        /// Read from ParentID, which FetchViaColumnNames sets from the AuditID column.
        /// </summary>
        public int AuditID
        {
            get { return ParentID; }
        }

        /// <summary>
        /// Removes this object from its parent AuditNotesCollection.
        /// </summary>
        public void RemoveFromCollection()
        {
            // A note whose parent is not an AuditNotesCollection is left where it is, without
            // error.
            AuditNotesCollection parentCollection = Parent as AuditNotesCollection;
            
            if (parentCollection != null)
            {
                parentCollection.Remove(this);
            }
        }

        internal static AuditNote NewAuditNote()
        {
            return new AuditNote();
        }

        internal static AuditNote NewAuditNote(string noteText)
        {
            return new AuditNote(noteText);
        }

        internal static AuditNote GetAuditNote(SafeDataReader reader)
        {
            AuditNote newAuditNote = new AuditNote();
            newAuditNote.Fetch(reader);
            return newAuditNote;
        }
        #endregion

        #region methods
        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("AuditID"));       
            mNoteSubject = reader.GetString("NoteSubject");
            mNoteText = reader.GetString("NoteText");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            // DateCreated is read with the field's own EmptyIsMin setting, so an empty database
            // value maps the same way the field already treats empty dates.
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);

            // Copies exactly 8 bytes of the row version into VersionString, with both sides
            // starting at offset 0.
            reader.GetBytes("Version", 0, VersionString, 0, 8);


            // Permissions are requested once for each fetched note, before MarkOld flags it as
            // persisted.
            ApplySecurity();

            this.MarkOld();
        }

        protected override void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            // The cast throws InvalidCastException if the current principal's identity is not a
            // BacchusIdentity.
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.AuditNote, identity.UserID, ID);
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Finds the note with this ID in the parent audit's notes collection. Without a
                // parent server object there is nothing to match.
                return ((Audit)parentServerObject).AuditNotesCollection.ItemByID(ID);
            }
            return null;
        }

        /// <summary>
        /// Values flow from dbObj into this note, and only the subject and text are copied.
        /// Creator, date and version stay as they are.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            AuditNote oldAuditNote = dbObj as AuditNote;

            if (oldAuditNote != null)
            {
                mNoteText = oldAuditNote.NoteText;
                mNoteSubject = oldAuditNote.NoteSubject;
            }
        }

        protected override void CheckSimpleRules()
        {
            // Rule keys are prefixed with the note ID so each note keeps its own broken rules. The
            // subject is trimmed first, so 205 characters with 10 trailing spaces count as 195 and
            // pass.
            BrokenRules.Assert(String.Concat(ID, "SubjectLengthExceeded"),
                                String.Format("The length of the Subject field has exceeded the maximum length of {0}", SubjectLength),
                                "NoteSubject",
                                (mNoteSubject.Trim().Length > SubjectLength));

            // Text made only of whitespace counts as empty and breaks this rule.
            BrokenRules.Assert(String.Concat(ID, "NoTextSpecified"), 
									"You must specify some text in your note",
									"NoteText",
									(mNoteText.Trim().Length == 0));

            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            // -1 marks an unset creator, and only then is the current user filled in, so a creator
            // set by the collection is kept.
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();

            if (mDateCreated.IsEmpty)
                mDateCreated.Date = DateTime.Now;

            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            // Modify adds @ID first, and insert adds the creator and creation date. Both send the
            // audit ID and the trimmed subject and text, while delete uses the base parameters
            // unchanged.
            ArrayList sqlParameters = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
                sqlParameters.Add(ConnectionFactory.GetParameter("@ID", base.ID));

            sqlParameters.Add(ConnectionFactory.GetParameter("@AuditID", AuditID));
            sqlParameters.Add(ConnectionFactory.GetParameter("@NoteSubject", mNoteSubject.Trim(), string.Empty));
            sqlParameters.Add(ConnectionFactory.GetParameter("@NoteText", mNoteText.Trim(), string.Empty));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                sqlParameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID));
                // Creator and creation date are written only on insert, so a modify never changes
                // them.
                sqlParameters.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null));
            }

            return (IDataParameter[])sqlParameters.ToArray(typeof(IDataParameter));
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        /// <summary>
        /// Empty, so a refetch request leaves the note's current values in place.
        /// </summary>
        protected override void ReFetch()
        {
            //do nothing
        }
        #endregion

        #region inner classes
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public Criteria(int ID) : base(typeof(AuditNote))
            {
                mID = ID;
            }
        }

        #endregion

        #region INote Members
        public override string FriendlyName
        {
            // The numeric ID as text, so note 42 is named "42".
            get { return ID.ToString(); }
        }

        #endregion
    }
}
