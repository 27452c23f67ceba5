/*
 * Holds a supplier note as a child business object: subject, text, creator and creation date. New
 * notes get an ID from Session2.NewID, and loaded notes are read from reader rows, marked old and
 * given per-instance permissions. When the note is saved, insert and modify take the parent ID
 * from the Supplier in the update arguments and then call the base update. GetParametersCollection
 * supplies the stored procedure parameters, and AssignServerDefaults fills in the creator and date
 * when they are unset. Validation requires note text that is not blank.
 */
using System;
using CSLA;
using System.Text;
using System.Collections;
using CSLA.Data;
using CSLA.Core;
using System.Collections.Generic;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using System.Threading;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierNote : BacchusBusinessBase,INote
    {
        #region Fields

        // persisted fields
        private int mSupplierID = -1;
        /// <summary>
        /// -1 means no creator is set, and AssignServerDefaults then fills in the current user.
        /// </summary>
        private int mCreatedByPersonID = -1;
        /// <summary>
        /// Fetch passes this field's EmptyIsMin setting when it reads DateCreated, so loaded dates
        /// treat empty the same way.
        /// </summary>
        private SmartDate mDateCreated = new SmartDate(true);
        private string mNoteText = string.Empty;
        private string mNoteSubject = string.Empty;
        /// <summary>
        /// Display only: it is read from the row or set by the collection and never sent as a save
        /// parameter.
        /// </summary>
        private string mCreatedByPersonName = string.Empty;

        #endregion

        #region Constructors
        /// <summary>
        /// Marked as a child so the note belongs to its parent collection.
        /// </summary>
        private SupplierNote()
        {
            MarkAsChild();
        }

        private SupplierNote(int ID):this()
        {
            SetID(ID);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns ParentID rather than mSupplierID; DoInsertUpdate and DoModifyUpdate set ParentID
        /// from the parent Supplier before saving.
        /// </summary>
        public int SupplierID
		{
			get { return ParentID; }
		}

        public int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
			set { 
                // Only an actual change marks the note dirty and notifies listeners.
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
                }
		}

        /// <summary>
        /// Read and written as text through the SmartDate; the setter compares texts before marking
        /// the note dirty.
        /// </summary>
        public string DateCreated
		{
			get { return mDateCreated.Text ; }
			set {
                if (value != mDateCreated.Text)
                {
                    mDateCreated.Text = value;
                    MarkDirtyNotify("DateCreated", mDateCreated);
                }
            }
        }

        [Visibility(VisibilityTargets.ExpandedGridPanel)]
        public DateTime DateCreatedDateTime
        {
            get { return mDateCreated.Date; }
        }

        [Visibility(VisibilityTargets.ExpandedGridPanel)]
        public string NoteText
        {
            get{return mNoteText;}
            set
            {
                if (value != mNoteText)
                {
                    mNoteText = value;
                    MarkDirtyNotify("NoteText", mNoteText);
                }
            }
        }

        [Visibility(VisibilityTargets.ExpandedGridPanel)]
        public string NoteSubject
        {
            get { return mNoteSubject; }
            set
            {
                if (value != mNoteSubject) 
                {
                    mNoteSubject = value;
                    MarkDirtyNotify("Subject",mNoteSubject);
                }
            }
        }


        /// <summary>
        /// Setting this property does not mark the note dirty, because the value is not saved.
        /// </summary>
        [Visibility(VisibilityTargets.ExpandedGridPanel)]
        [SystemKeyField("CreatedByPersonID")]
        public string CreatedByPersonName
        {
            get { return mCreatedByPersonName; }
            set { mCreatedByPersonName = value; }
        }
        #endregion

        #region Business Methods

        /// <summary>
        /// Removes the note through its parent collection; when the parent is not a
        /// SupplierNotesCollection, it does nothing.
        /// </summary>
        public void RemoveFromCollection()
        {
            SupplierNotesCollection parent = Parent as SupplierNotesCollection;
            if (parent != null)
            {
                parent.Remove(this);
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Only the ID is set here; AddNewSupplierNote fills in the text, subject and creator
        /// afterwards.
        /// </summary>
        internal static SupplierNote NewSupplierNote()
        {
            return new SupplierNote(Session2.NewID);
        }

        internal static SupplierNote GetSupplierNote(SafeDataReader reader)
        {
            SupplierNote note = new SupplierNote();
            note.Fetch(reader);
            return note;
        }


        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID)
                : base(typeof(SupplierNote))
            {
                mID = ID;
            }
        }
        #endregion

        #region Data Access
        /// <summary>
        /// Takes the ID from the Criteria made by NewCriteria.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            SetID(crit.mID);
        }

        /// <summary>
        /// Reads the current row and copies the eight-byte Version column into base.VersionString.
        /// MarkOld makes later saves modify rather than insert, and ApplySecurity then makes one
        /// security call for each loaded note.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            this.mSupplierID = reader.GetInt32("SupplierID");
            this.mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            this.mDateCreated = reader.GetSmartDate("DateCreated", this.mDateCreated.EmptyIsMin);
            this.mNoteText = reader.GetString("NoteText");
            this.mNoteSubject = reader.GetString("NoteSubject");
            this.mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            reader.GetBytes("Version", 0, base.VersionString, 0, 8);
            this.mOID = this.ID;
            MarkOld();
            ApplySecurity();
        }

        private void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();
            // The direct cast throws when the thread's identity is not a BacchusIdentity.
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            base.ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(
                    identity.SessionID, this, OblaVo.Bacchus.Security.Common.SecurableObjectType.Incidents, identity.UserID, this.ID);
        }

        protected override void DoInsertUpdate(
            GotDotNet.ApplicationBlocks.Data.AdoHelper helper,
            UpdateEventArgs args)
        {
            this.SetParentID((args.Parent as Supplier).ID);
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(
            GotDotNet.ApplicationBlocks.Data.AdoHelper helper,
            UpdateEventArgs args)
        {
            this.SetParentID((args.Parent as Supplier).ID);
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// Looks up this note by ID in the parent server Supplier's note collection, and returns
        /// null when there is no parent server object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Supplier).SupplierNotesCollection.ItemByID(this.ID);
            }
            return null;
        }

        /// <summary>
        /// Copies only the subject and text from the given object into this note, and does nothing
        /// when the object is not a SupplierNote.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            SupplierNote objToCopy = dbObj as SupplierNote;
            if (objToCopy != null)
            {
                this.mNoteSubject = objToCopy.NoteSubject;
                this.mNoteText = objToCopy.NoteText;
            }
        }
        #endregion

        #region Validation rules

        protected override void CheckDelayedRules()
        {
            base.CheckDelayedRules();
        }

        /// <summary>
        /// The rule key is prefixed with the ID so each note gets its own rule; text of only
        /// whitespace trims to length 0 and breaks the rule.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            BrokenRules.Assert(ID + "NoTextSpecified", "You must specify some text in your note",
                "NoteText", mNoteText.Trim().Length == 0);
            base.CheckSimpleRules();
        }
        #endregion

        #region Server based default code
        /// <summary>
        /// Fills in only unset values: a creator of -1 becomes the current user, and an empty date
        /// becomes the current time in the "g" short date and time format.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (this.mCreatedByPersonID == -1)
            {
                this.mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (this.mDateCreated.IsEmpty)
            {
                this.mDateCreated.Text = DateTime.Now.ToString("g");
            }
            base.AssignServerDefaults();

        }

        #endregion

        protected override System.Data.IDataParameter[]
           GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parameters = new
                   ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));

            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@SupplierID", this.SupplierID, -1, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@NoteText", this.mNoteText.Trim(), string.Empty, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@NoteSubject", this.mNoteSubject.Trim(), string.Empty, "Sql"));
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@DateCreated",
                        this.mDateCreated.DBValue, null, "Sql"));
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", this.mCreatedByPersonID, -1, "Sql"));
            }
            return (System.Data.IDataParameter[])parameters.ToArray(typeof(System.Data.IDataParameter));
        }

        /// <summary>
        /// Carries this note's ID into DataPortal_Create.
        /// </summary>
        protected override CSLA.CriteriaBase  NewCriteria()
        {
            return new Criteria(this.ID);
        }

        protected override void ReFetch()
        {
        }

        /// <summary>
        /// The note's ID as text.
        /// </summary>
        public override string FriendlyName
        {
            get { return this.ID.ToString(); }
        }
    }
}
