/*
 * Holds one holder of a document copy for a revision: the person, the copy number, the copy type,
 * a comment, and when the copy was notified and acknowledged. Objects come from the static
 * factories for new rows, or from GetCopyHolder, which reads a data row, applies per-instance
 * security and marks the object old. Setters raise dirty notifications only when the value
 * changes, and changing PersonID also clears both dates. Removal, acknowledgement and duplicate
 * copy-number checks are passed to the owning CopyHoldersCollection through Parent.
 * GetParametersCollection turns the fields into insert or modify parameters, while delete uses
 * only the base parameters.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// CopyHolder class.
    /// </summary>
    [Serializable()]
    public class CopyHolder : BacchusBusinessBase
    {

        #region Member variables

        /// <summary>
        /// -1 in the ID fields means "not set": PersonName shows "Unassigned" for -1, and the
        /// default methods fill CopyTypeID and CreatedByPersonID only while they still hold -1.
        /// </summary>
        private int mPersonID = -1;
        private string mPersonName = string.Empty;
        private bool mPersonIsUser = false;
        private bool mPersonIsArchived = false;
        private string mDepartmentDescription = string.Empty;
        private string mCustomerDescription = string.Empty;
        private string mSupplierDescription = string.Empty;
        /// <summary>
        /// Cached display value that starts empty; the PersonDepartmentOrganisation getter fills it
        /// from the three descriptions, or the ROPerson constructor sets it directly.
        /// </summary>
        private string mPersonDepartmentOrganisation = string.Empty;
        private string mCopyNumber = string.Empty;
        /// <summary>
        /// SmartDate(true) starts empty with empty treated as the minimum date, so IsNotified is
        /// false on a new object; Fetch reads this flag back through EmptyIsMin.
        /// </summary>
        private SmartDate mNotifiedDate = new SmartDate(true);
        /// <summary>
        /// CheckSimpleRules compares the trimmed copy number against this limit; CommentLength
        /// below applies the same way to the comment.
        /// </summary>
        private const int NumberLength = 200;
        private int mCopyTypeID = -1;
        private string mCopyTypeName = string.Empty;
        private string mComment = string.Empty;
        private int mAcknowledgedByPersonID = -1;
        private string mAcknowledgedByPersonName = string.Empty;
        private SmartDate mAcknowledgedDate = new SmartDate(true);
        private int mCreatedByPersonID = -1;
        private const int CommentLength = 200;

        #endregion Member variables

        #region Business Properties

        /// <summary>
        /// RevisionID property.
        /// </summary>
        public int RevisionID
        {
            // The revision is stored as the business object's parent ID, which Fetch sets from the
            // RevisionID column.
            get { return base.ParentID; }
        }

        /// <summary>
        /// PersonID property.
        /// </summary>
        public int PersonID
        {
            get { return mPersonID; }
            set
            {
                if (value != mPersonID)
                {
                    mPersonID = value;
                    // A reassigned copy counts as neither notified nor acknowledged, so
                    // CanAcknowledge stays false until a new notified date is set.
                    mAcknowledgedDate.Text = string.Empty;
                    mNotifiedDate.Text = string.Empty;
                    MarkDirtyNotify("PersonID", mPersonID, "");
                }
            }
        }

        /// <summary>
        /// PersonName property.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        [SystemKeyField("PersonID")]
        public string PersonName
        {
            get {
                // With no person assigned this returns "Unassigned", whatever mPersonName holds.
                if(mPersonID == -1)
                    return "Unassigned";
                return mPersonName; }
            set { mPersonName = value; }
        }

        /// <summary>
        /// PersonDepartmentOrganisation property.
        /// </summary>
        public string PersonDepartmentOrganisation
        {
            get
            {
                // Fills the cache lazily in the order department, then customer, then supplier,
                // treating whitespace-only as blank; e.g. a blank department and a non-blank
                // customer description give the customer text. Once the cache is non-blank it is
                // kept, and if all three are blank it is recomputed on every read.
                if (mPersonDepartmentOrganisation.Trim().Length == 0)
                {
                    if (mDepartmentDescription.Trim().Length > 0)
                        mPersonDepartmentOrganisation = mDepartmentDescription;
                    else if (mCustomerDescription.Trim().Length > 0)
                        mPersonDepartmentOrganisation = mCustomerDescription;
                    else
                        mPersonDepartmentOrganisation = mSupplierDescription;
                }
                return mPersonDepartmentOrganisation;
            }
            set { mPersonDepartmentOrganisation = value; }
        }

        /// <summary>
        /// CopyNumber property.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        public string CopyNumber
        {
            get { return mCopyNumber; }
            set
            {
                if (value != mCopyNumber)
                {
                    mCopyNumber = value;
                    MarkDirtyNotify("CopyNumber", mCopyNumber, "");
                }
            }
        }

        /// <summary>
        /// NotifiedDate property.
        /// </summary>
        public string NotifiedDate
        {
            get
            {
                // The format is applied to the stored SmartDate on every read, so Text always
                // comes back in the DateFormat layout.
                DateFormat.ApplyFormat(mNotifiedDate);
                return mNotifiedDate.Text;
            }
            set
            {
                // The comparison is by text, so assigning the same text again raises no dirty
                // notification.
                if (value != mNotifiedDate.Text)
                {
                    mNotifiedDate.Text = value;
                    MarkDirtyNotify("NotifiedDate", mNotifiedDate, "");
                }
            }
        }

        /// <summary>
        /// NotifiedDateTime.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        public DateTime NotifiedDateTime
        {
            // Because the date is empty-is-min, an empty notified date reads as DateTime.MinValue
            // here.
            get { return mNotifiedDate.Date; }
        }

        /// <summary>
        /// IsNotified
        /// </summary>
        public bool IsNotified
        {
            get
            {
                // A copy counts as notified whenever a notified date is present, whether it came
                // from a data row or was set through NotifiedDate.
                return !mNotifiedDate.IsEmpty;
            }
        }

        /// <summary>
        /// CopyTypeID property.
        /// </summary>
        public int CopyTypeID
        {
            get { return mCopyTypeID; }
            set
            {
                if (value != mCopyTypeID)
                {
                    mCopyTypeID = value;
                    MarkDirtyNotify("CopyTypeID", mCopyTypeID, "");
                }
            }
        }

        /// <summary>
        /// CopyTypeName property.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        [SystemKeyField("CopyTypeID")]
        public string CopyTypeName
        {
            get { return mCopyTypeName; }
            set { mCopyTypeName = value; }
        }

        /// <summary>
        /// Comment property.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        public string Comment
        {
            get { return mComment; }
            set
            {
                if (value != mComment)
                {
                    mComment = value;
                    MarkDirtyNotify("Comment", mComment, "");
                }
            }
        }

        /// <summary>
        /// AcknowledgedByPersonID property.
        /// </summary>
        public int AcknowledgedByPersonID
        {
            get { return mAcknowledgedByPersonID; }
            set
            {
                if (value != mAcknowledgedByPersonID)
                {
                    mAcknowledgedByPersonID = value;
                    MarkDirtyNotify("AcknowledgedByPersonID", mAcknowledgedByPersonID, "");
                }
            }
        }

        /// <summary>
        /// AcknowledgedByPersonName property.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        [SystemKeyField("AcknowledgedByPersonID")]
        public string AcknowledgedByPersonName
        {
            get { return mAcknowledgedByPersonName; }
            set { mAcknowledgedByPersonName = value; }
        }

        /// <summary>
        /// AcknowledgedDate property.
        /// </summary>
        public string AcknowledgedDate
        {
            get
            {
                DateFormat.ApplyFormat(mAcknowledgedDate);
                return mAcknowledgedDate.Text;
            }
            set
            {
                if (value != mAcknowledgedDate.Text)
                {
                    mAcknowledgedDate.Text = value;
                    MarkDirtyNotify("AcknowledgedDate", mAcknowledgedDate, "");
                }
            }
        }

        /// <summary>
        /// AcknowledgedDateTime
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        public DateTime AcknowledgedDateTime
        {
            get { return mAcknowledgedDate.Date; }
        }

        /// <summary>
        /// HasAcknowledged
        /// </summary>
        public bool HasAcknowledged
        {
            get
            {
                return !mAcknowledgedDate.IsEmpty;
            }
        }

        /// <summary>
        /// CreatedByPersonID property.
        /// </summary>
        [Visibility(VisibilityTargets.UpdateControls)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID, "");
                }
            }
        }

        #endregion Business Properties

        #region Business Methods (public)

        /// <summary>
        /// RemoveFromCollection
        /// </summary>
        public void RemoveFromCollection()
        {
            // Works only when the parent is a CopyHoldersCollection; an object with no such parent
            // is silently left as it is.
            CopyHoldersCollection copyHoldersCollection = Parent as CopyHoldersCollection;
            if (copyHoldersCollection != null)
                copyHoldersCollection.Remove(this);
        }

        /// <summary>
        /// Acknowledge
        /// </summary>
        public void Acknowledge()
        {
            // The collection's CopyHolderAcknowledge does the work; this method sets no date
            // itself, and does nothing without a collection parent.
            CopyHoldersCollection copyHoldersCollection = Parent as CopyHoldersCollection;
            if (copyHoldersCollection != null)
                copyHoldersCollection.CopyHolderAcknowledge(this);
        }

        /// <summary>
        /// CanAcknowledge
        /// </summary>
        public bool CanAcknowledge
        {
            get
            {
                // True only between notification and acknowledgement; e.g. a notified date with an
                // empty acknowledged date gives true, and once an acknowledged date is set it
                // gives false.
                return IsNotified && !HasAcknowledged;
            }
        }

        /// <summary>
        /// A blank copy number (after trimming) never counts as a duplicate, so several holders may
        /// leave it empty; otherwise the collection decides, and with no collection parent the
        /// result is false.
        /// </summary>
        private bool IsCopyNumberDuplicate()
        {
            if (mCopyNumber.Trim().Length == 0)
                return false;

            CopyHoldersCollection copyHoldersCollection = Parent as CopyHoldersCollection;
            if (copyHoldersCollection != null)
                return copyHoldersCollection.IsCopyNumberDuplicate(this);

            return false;
        }

        /// <summary>
        /// GetParentDocument
        /// </summary>
        public Document GetParentDocument()
        {
            // Returns null for an object with no parent; otherwise the owning collection supplies
            // the document.
            if (Parent != null)
                return (Parent as CopyHoldersCollection).GetParentDocument();
            return null;
        }

        /// <summary>
        /// Read-only; the value comes from Fetch, from the ROPerson constructor, or from
        /// CopyValuesTo.
        /// </summary>
        public bool PersonIsUser
        {
            get { return mPersonIsUser; }

        }

        public bool PersonIsArchived
        {
            get { return mPersonIsArchived; }
            set { mPersonIsArchived = value; }
        }

        #endregion Business Methods (public)

        #region Factory Methods

        /// <summary>
        /// NewCopyHolder
        /// </summary>
        public static CopyHolder NewCopyHolder()
        {
            // Session2.NewID gives the new object its ID, and the person stays -1, so PersonName
            // shows "Unassigned" until PersonID is set.
            return new CopyHolder(Session2.NewID);
        }

        /// <summary>
        /// NewCopyHolder
        /// </summary>
        public static CopyHolder NewCopyHolder(int personID, string personName)
        {
            return new CopyHolder(personID, personName);
        }

        /// <summary>
        /// NewCopyHolder
        /// </summary>
        public static CopyHolder NewCopyHolder(ROPerson person)
        {
            return new CopyHolder(person);
        }

        /// <summary>
        /// The reader must be on a row that has every column Fetch reads; the object comes back
        /// marked old.
        /// </summary>
        internal static CopyHolder GetCopyHolder(SafeDataReader reader)
        {
            CopyHolder returnValue = new CopyHolder();
            returnValue.Fetch(reader);
            return returnValue;
        }

        #endregion Factory Methods

        #region Constructors

        /// <summary>
        /// Create a new instance of a CopyHolder.
        /// </summary>
        private CopyHolder()
        {
            // Every constructor chains to this one, so each new object is marked as a child and
            // gets its client defaults, such as copy type 1.
            MarkAsChild();
            AssignClientDefaults();
        }

        /// <summary>
        /// Create a new instance of a CopyHolder.
        /// </summary>
        private CopyHolder(int ID)
            : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// Create a new instance of a CopyHolder by person
        /// </summary>
        private CopyHolder(int personID, string personName)
            : this(Session2.NewID)
        {
            // These are assigned to the fields directly rather than through PersonID, so the dates
            // are not cleared and no dirty notification is raised.
            mPersonID = personID;
            mPersonName = personName;
        }

        /// <summary>
        /// Create a new instance of a CopyHolder by person
        /// </summary>
        private CopyHolder(ROPerson person)
            : this(Session2.NewID)
        {
            // Copies the person's ID, name, user flag and department/organisation text in one
            // step, so the lazy fallback in PersonDepartmentOrganisation is used only if that text
            // is blank.
            mPersonID = person.ID;
            mPersonName = person.FullName;
            mPersonIsUser = person.IsUser;
            mPersonDepartmentOrganisation = person.DepartmentOrganisationDescription;
        }

        #endregion Constructors

        #region Security

        /// <summary>
        /// Loads permissions specific to this copy holder's ID for the current session and user
        /// into ExtendedSecurityInfo, which HasSecurableCommand checks. The current principal's
        /// identity must be a BacchusIdentity, or the cast throws InvalidCastException.
        /// </summary>
        private void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();
            BacchusIdentity myIdentity =
                (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(
                myIdentity.SessionID, this, SecurableObjectType.Copyholder, myIdentity.UserID, ID);
        }

        /// <summary>
        /// HasSecurableCommand
        /// </summary>
        public override bool HasSecurableCommand(SecurableCommandID cmd)
        {
            // Example: a user without the explicit permission who owns the parent document and has
            // the general acknowledge permission gets true; a user who is none of creator, owner
            // or author gets false.
            if (cmd == SecurableCommandID.Document_CanAcknowledge)
            {
                // Return true if the user has explicit permission to acknowledge, otherwise...
                if (ExtendedSecurityInfo.Any(objCmd => objCmd == cmd)) return true;
                // Acknowledgement without explicit permission depends on the user's role on the
                // parent document, not on the copy holder itself.
                Document parent = GetParentDocument();
                int currentPersonID = IdentityUtils.GetCurrentUserID();
                return ((parent.CreatedByPersonID == currentPersonID)
                       || (parent.OwnerPersonID == currentPersonID)
                       || (parent.AuthorPersonID == currentPersonID))
                       && base.HasSecurableCommand(cmd);
                // return true if owner or creator or author AND they have general permission to acknowledge...
            }
            // Every other command goes straight to the base permission check.
            return base.HasSecurableCommand(cmd);
        }

        #endregion Security

        #region DataAccess

        /// <summary>
        /// Fetch CopyHolder from the data portal.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            // Every column name read here must exist in the fetch result set.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("RevisionID"));
            mPersonID = reader.GetInt32("PersonID");
            mPersonName = reader.GetString("PersonName");
            mPersonIsUser = reader.GetBoolean("PersonIsUser");
            mPersonIsArchived = reader.GetBoolean("PersonIsArchived");
            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mCustomerDescription = reader.GetString("CustomerDescription");
            mSupplierDescription = reader.GetString("SupplierDescription");
            // Cleared so the getter rebuilds the display text from the three descriptions just
            // loaded.
            mPersonDepartmentOrganisation = string.Empty;
            mCopyNumber = reader.GetString("CopyNumber");
            mComment = reader.GetString("Comment");
            // Passing the current EmptyIsMin flag makes the loaded date keep the same empty
            // handling as the initial value.
            mNotifiedDate = reader.GetSmartDate("NotifiedDate", mNotifiedDate.EmptyIsMin);
            mCopyTypeID = reader.GetInt32("CopyTypeID");
            mCopyTypeName = reader.GetString("CopyTypeName");
            mAcknowledgedByPersonID = reader.GetInt32("AcknowledgedByPersonID");
            mAcknowledgedByPersonName = reader.GetString("AcknowledgedByPersonName");
            mAcknowledgedDate = reader.GetSmartDate("AcknowledgedDate", mAcknowledgedDate.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Copies the 8-byte row version into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            // Runs after SetID, because the permission lookup passes this object's ID.
            ApplySecurity();

            mOID = ID;
            // Marks the loaded object as existing rather than new, so a later save modifies the
            // row instead of inserting it.
            MarkOld();
        }

        /// <summary>
        /// Finds the matching copy holder by ID inside the parent server document's collection;
        /// returns null without a parent server object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return (parentServerObject as Document).CopyHoldersCollection.ItemByID(ID);
            return null;
        }

        /// <summary>
        /// Copies values from dbObj into this object, writing fields directly so no dirty
        /// notifications are raised. CreatedByPersonID, PersonIsArchived and the three descriptions
        /// are not copied. PersonName is read through its getter, so a source with no person (-1)
        /// stores "Unassigned" as the name.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            CopyHolder copyHolder = dbObj as CopyHolder;
            if (copyHolder != null)
            {
                mPersonID = copyHolder.PersonID;
                mPersonName = copyHolder.PersonName;
                mPersonDepartmentOrganisation = copyHolder.PersonDepartmentOrganisation;
                mCopyNumber = copyHolder.CopyNumber;
                // Dates are copied through their formatted text, not as SmartDate objects.
                mNotifiedDate.Text = copyHolder.NotifiedDate;
                mCopyTypeID = copyHolder.CopyTypeID;
                mCopyTypeName = copyHolder.CopyTypeName;
                mComment = copyHolder.Comment;
                mAcknowledgedByPersonID = copyHolder.AcknowledgedByPersonID;
                mAcknowledgedByPersonName = copyHolder.AcknowledgedByPersonName;
                mAcknowledgedDate.Text = copyHolder.AcknowledgedDate;
                mPersonIsUser = copyHolder.PersonIsUser;
            }
        }

        #endregion DataAccess

        #region BusinessBase overrides

        /// <summary>
        /// AssignClientDefaults
        /// </summary>
        protected override void AssignClientDefaults()
        {
            // Called from the constructor, so every new object starts with copy type 1 unless a
            // type is already set.
            if (mCopyTypeID == -1)
            {
                mCopyTypeID = 1;
            }
        }

        /// <summary>
        /// AssignServerDefaults
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                // The creator is stamped only while unset, so a value loaded by Fetch is kept.
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }

        protected override void CheckSimpleRules()
        {
            // Each rule key is prefixed with the object's ID so holders in the same collection do
            // not share keys, and the rule is broken when the condition is true; e.g. a copy
            // number of 201 characters after trimming breaks it, and one of 200 does not.
            BrokenRules.Assert(string.Format("{0}NumberLengthExceeded", ID),
                string.Format("The copy number specified exceeds the maximum length of {0}", NumberLength),
                "CopyNumber", mCopyNumber.Trim().Length > NumberLength);
            BrokenRules.Assert(string.Format("{0}CommentLengthExceeded", ID),
                string.Format("The comment specified exceeds the maximum length of {0}", CommentLength),
                "Comment", mComment.Trim().Length > CommentLength);
            // Breaks when another holder in the collection has the same non-blank copy number, as
            // decided by IsCopyNumberDuplicate.
            BrokenRules.Assert(string.Format("{0}NumberNotUnique", ID),
                "The copy number specified is not unique within the collection",
                "CopyNumber", IsCopyNumberDuplicate());
            base.CheckSimpleRules();
        }

        /// <summary>
        /// Creates a data parameter collection appropriate for the type of update (insert, update or delete)
        /// </summary>
        protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete needs only what the base class supplies.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList commandParams = new ArrayList();
            // @ID is sent only for modify and @CreatedByPersonID only for insert, so an update
            // never changes the creator.
            if (updateType == BusinessBaseUpdateType.Modify)
                commandParams.Add(ConnectionFactory.GetParameter("@ID", ID));
            // RevisionID comes from the parent ID, so the row stays tied to the revision it was
            // loaded or created under.
            commandParams.Add(ConnectionFactory.GetParameter("@RevisionID", RevisionID));
            commandParams.Add(ConnectionFactory.GetParameter("@PersonID", mPersonID));
            commandParams.Add(ConnectionFactory.GetParameter("@CopyNumber", mCopyNumber));
            commandParams.Add(ConnectionFactory.GetParameter("@NotifiedDate", mNotifiedDate.DBValue, null));
            commandParams.Add(ConnectionFactory.GetParameter("@CopyTypeID", mCopyTypeID));
            commandParams.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty));
            commandParams.Add(ConnectionFactory.GetParameter("@AcknowledgedByPersonID", mAcknowledgedByPersonID));
            commandParams.Add(ConnectionFactory.GetParameter("@AcknowledgedDate", mAcknowledgedDate.DBValue, null));
            if (updateType == BusinessBaseUpdateType.Insert)
                commandParams.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID));

            // Converts the untyped ArrayList into the IDataParameter array the override must
            // return.
            return (IDataParameter[])commandParams.ToArray(typeof(IDataParameter));
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        /// <summary>
        /// Left empty, so nothing is reloaded for this object.
        /// </summary>
        protected override void ReFetch() { }

        #endregion BusinessBase overrides

        #region Criteria

        /// <summary>
        /// Criteria.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Holds the ID that NewCriteria passes in.
            /// </summary>
            public int mID = -1;

            public Criteria(int ID) : base(typeof(CopyHolder))
            {
                mID = ID;
            }
        }

        #endregion Criteria

        #region Properties (override)

        // IReferenceItem
        public override string FriendlyName
        {
            get
            {
                // Returns the raw field, so an unassigned holder gives its stored name, not the
                // "Unassigned" text from PersonName.
                return mPersonName;
            }
        }

        #endregion
    }
}
