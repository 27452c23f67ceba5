/*
 * Represents a note attached to an incident as a child object, holding subject, text, author and
 * creation date. Every instance gets a session-issued ID at construction, and a row load then
 * replaces it with the stored ID. Before saving, AssignServerDefaults fills in the author and date
 * when they are missing. CheckSimpleRules enforces a subject length limit and non-empty text, and
 * GetParametersCollection builds a parameter set that differs for insert, modify and delete.
 * ApplySecurity fetches per-instance permissions from the security client for the current user.
 */
using System;
using System.Collections;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentNote : NoteBase, INote
    {
        #region Constants

        /// <summary>
        /// Maximum subject length, counted after trimming.
        /// </summary>
        private const int SubjectLength = 200;
        #endregion

        #region BusinessBase Methods

        private IncidentNote()
            : base()
        {
            MarkAsChild();
            // Fetched notes get an ID here too; FetchViaColumnNames then overwrites it.
            SetID(Session2.NewID);
        }

        #region Public

        /// <summary>
        /// Returns the <see cref="Incident"/> which owns this note item
        /// </summary>
        public int IncidentID
        {
            get
            {
                return ParentID;
            }
        }
        #endregion

        #region Internal

        #region Static Methods

        internal static IncidentNote NewIncidentNote()
        {
            return new IncidentNote();
        }

        internal static IncidentNote GetIncidentNote(SafeDataReader reader)
        {
            IncidentNote returnObj = new IncidentNote();
            returnObj.Fetch(reader);
            return returnObj;
        }

        #endregion

        #endregion

        #endregion

        #region DataPortal

        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("IncidentID"));
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            // An empty DateCreated is read using the current value's EmptyIsMin setting.
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mNoteText = reader.GetString("NoteText");
            mNoteSubject = reader.GetString("NoteSubject");
            // Copies the 8-byte Version column into the VersionString buffer, starting at offset
            // 0.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }

        protected override void ApplySecurity()
        {
            ServiceClient.SecurityClient securityClient = ServiceClient.SecurityClient.GetInstance();
            // The current principal's identity must be a BacchusIdentity, or this cast throws.
            OblaVo.Bacchus.BusinessObjects.Common.BacchusIdentity identity = (OblaVo.Bacchus.BusinessObjects.Common.BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this, OblaVo.Bacchus.Security.Common.SecurableObjectType.IncidentNote, identity.UserID, ID);
            // View is granted whatever permissions were just fetched; those are kept in
            // ExtendedSecurityInfo.
            this.mCanView = true;
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            return (parentServerObject == null) ? null : (parentServerObject as Incident).IncidentNotesCollection.ItemByID(ID);
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies text and subject from dbObj into this note; any object that is not an
            // IncidentNote is ignored.
            IncidentNote dbNoteBase = dbObj as IncidentNote;
            if (dbNoteBase != null)
            {
                mNoteText = dbNoteBase.NoteText;
                mNoteSubject = dbNoteBase.NoteSubject;
            }
        }

        protected override void CheckSimpleRules()
        {
            // Rule names are prefixed with the note's ID, so two notes never share a rule name.
            // For example, ID 57 with a subject of 201 non-space characters breaks
            // 57SubjectLengthExceeded, while 200 characters plus trailing spaces passes.
            BrokenRules.Assert("" + ID + "SubjectLengthExceeded",
                string.Format("The length of the Subject field has exceeded the maximum length of {0}", SubjectLength), "NoteSubject",
                mNoteSubject.Trim().Length > SubjectLength);
            BrokenRules.Assert("" + ID + "NoTextSpecified",
              "You must specify some text in your note", "NoteText",
              mNoteText.Trim().Length == 0);
            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            // -1 marks an unset author, who becomes the current user.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mDateCreated.IsEmpty)
            {
                // Uses the server's local time in the short date and short time pattern.
                mDateCreated.Text = DateTime.Now.ToString("g");
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                // A delete takes the base class's parameters unchanged.
                return base.GetParametersCollection(updateType);
            }
            ArrayList parameters = new ArrayList();
            // Insert sends IncidentID, CreatedByPersonID, DateCreated, NoteText and NoteSubject.
            // Modify sends ID, IncidentID, NoteText and NoteSubject, so the author and creation
            // date are not sent on update.
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            parameters.Add(ConnectionFactory.GetParameter("@IncidentID", IncidentID, -1, "Sql"));
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
            }
            // Text and subject are stored trimmed, matching the trimmed lengths the rules check.
            parameters.Add(ConnectionFactory.GetParameter("@NoteText", mNoteText.Trim(), string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@NoteSubject", mNoteSubject.Trim(), string.Empty, "Sql"));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        protected override CriteriaBase NewCriteria()
        {
            // These criteria carry only the note ID.
            return new Criteria(ID);
        }

        #endregion // DataPortal Methods

        protected override void ReFetch()
        {
        }

        public override string FriendlyName
        {
            get
            {
                return NoteSubject;
            }
        }

        #region Criteria

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int ID = -1;

            public Criteria(int id)
                : base(typeof(IncidentNote))
            {
                ID = id;
            }
        }

        #endregion
    }
}
