/*
 * Represents one notified-only copy holder of a document revision as a child business object. It
 * is either created fresh with a new session ID by the factories or loaded from one data reader
 * row. Setters mark the object dirty and raise notifications, and changing the person clears the
 * notified date so the new person counts as not yet notified. GetParametersCollection decides
 * which fields reach the database on insert, modify or delete. Permission checks first use
 * instance permissions fetched during load, then fall back to the parent document's creator, owner
 * and author, combined with the base rules.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;

using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;

using Attributes = OblaVo.Bacchus.BusinessObjects.Attributes;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using Business = OblaVo.Bacchus.BusinessObjects;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// Only private constructors exist, so new instances come from the NewNotifiedOnly factories
    /// and loaded ones from GetNotifiedOnly.
    /// </summary>
    [Serializable]
    public class NotifiedOnly : BacchusBusinessBase
    {

        #region BusinessObject Properties
        private bool mPersonIsUser = false;
        private bool mPersonIsArchived = false;
        /// <summary>
        /// -1 means no person is assigned; PersonName then reports Unassigned whatever name is
        /// stored.
        /// </summary>
        private int mPersonID = -1;
        private string mPersonName = string.Empty;
        private string mDepartmentDescription = string.Empty;
        private string mCustomerDescription = string.Empty;
        private string mSupplierDescription = string.Empty;
        /// <summary>
        /// Cached organisation text: Fetch clears it, and the PersonDepartmentOrganisation getter
        /// fills it on first read from the department, customer or supplier description.
        /// </summary>
        private string mPersonDepartmentOrganisation = string.Empty;
        /// <summary>
        /// Built with empty-is-min set; an empty date is what makes IsNotified false.
        /// </summary>
        private SmartDate mNotifiedDate = new SmartDate(true);

        private int mCreatedByPersonID = -1;

        #endregion
        #region Factory Methods and Constructors
        /// <summary>
        /// GetNotifiedOnly calls this directly and then takes the ID from the row. Every other
        /// constructor chains through here, so all instances are marked as children and get client
        /// defaults before any field is set.
        /// </summary>
        private NotifiedOnly()
        { /* require use of factory methods */
            MarkAsChild();
            AssignClientDefaults();
        }

        private NotifiedOnly(Int32 ID)
            : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// Gets a fresh ID from Session2.NewID through the ID constructor, then records the person;
        /// the descriptions stay empty, so the derived organisation text is empty too.
        /// </summary>
        private NotifiedOnly(int personID, string personName)
            : this(Session2.NewID)
        {
            mPersonID = personID;
            mPersonName = personName;
        }

        /// <summary>
        /// Takes the organisation text straight from the person, so a non-empty value there is
        /// returned as is instead of being derived from descriptions.
        /// </summary>
        private NotifiedOnly(ROPerson person)
            : this(Session2.NewID)
        {
            mPersonID = person.ID;
            mPersonName = person.FullName;
            mPersonIsUser = person.IsUser;
            mPersonDepartmentOrganisation = person.DepartmentOrganisationDescription;
    
        }

        #endregion
        #region Static Factory Methods
        /// <summary>
        /// Creates a new NotifiedOnly
        /// </summary>
        public static NotifiedOnly NewNotifiedOnly()
        {
            return new NotifiedOnly(Session2.NewID);
        }

        /// <summary>
        /// Creates a new NotifiedOnly
        /// </summary>
        /// <param name="personID">ID of person</param>
        /// <param name="personName">Name of person</param>
        public static NotifiedOnly NewNotifiedOnly(int personID, string personName)
        {
            return new NotifiedOnly(personID, personName);
        }

        /// <summary>
        /// Creates a new NotifiedOnly based on an ROPerson
        /// </summary>
        /// <param name="person">Person the notified only is being created for</param>
        public static NotifiedOnly NewNotifiedOnly(ROPerson person)
        {
            return new NotifiedOnly(person);
        }
        #endregion
        #region Static Methods

        internal static NotifiedOnly GetNotifiedOnly(SafeDataReader reader)
        {
            NotifiedOnly child = new NotifiedOnly();
            child.Fetch(reader);
            return child;
        }
        #endregion
        #region Data Access

        private void Fetch(SafeDataReader reader)
        {
            // The row's RevisionID becomes the parent ID, which the RevisionID property exposes
            // and the save parameters send back.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("RevisionID"));

            mPersonID = reader.GetInt32("PersonID");
            mPersonName = reader.GetString("PersonName");

            mPersonIsUser = reader.GetBoolean("PersonIsUser");
            mPersonIsArchived = reader.GetBoolean("PersonIsArchived");

            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mCustomerDescription = reader.GetString("CustomerDescription");
            mSupplierDescription = reader.GetString("SupplierDescription");
            mPersonDepartmentOrganisation = String.Empty;
            
            // Passing the current EmptyIsMin setting makes a null column load as an empty date, so
            // such a row counts as not notified.
            mNotifiedDate = reader.GetSmartDate("NotifiedDate", mNotifiedDate.EmptyIsMin);

            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");

            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // Permissions are fetched once per loaded row, before MarkOld, and kept for
            // HasSecurableCommand.
            ApplySecurity();

            // mark object as old (only new objects are marked as new)
            mOID = ID;
            // MarkOld flags the object as existing, so a later save modifies the row rather than
            // inserting it.
            this.MarkOld();
        }

        #endregion

        /// <summary>
        /// Removes  this NotifiedOnly Record from the parent collection
        /// </summary>
        public void RemoveFromCollection()
        {
            // Does nothing when there is no parent or the parent is not a NotifiedOnlyCollection;
            // otherwise the collection's Remove drops it and raises its change event.
            NotifiedOnlyCollection parent = Parent as NotifiedOnlyCollection;

            if (parent != null)
            {
                parent.Remove(this);
            }
        }

        /// <summary>
        /// Retrieves the parent document handling case where this object
        /// is contained in a NotifiedOnlyCollection
        /// </summary>
        /// <returns>Document or null if no parent exists</returns>
        public Document GetParentDocument()
        {
            if (Parent != null)
            {
                return (Parent as NotifiedOnlyCollection).GetParentDocument();
            }

            return null;
        }

        #region BusinessObject Properties
        /// <summary>
        /// Get the ID of the revision this notifiedOnly is associated with
        /// </summary>
        public int RevisionID
        {
            get { return ParentID; }
        }

        /// <summary>
        /// Get/Set PersonID of person
        /// </summary>
        public Int32 PersonID
        {
            get { return mPersonID; }

            set
            {
                if (value != mPersonID)
                {
                    mPersonID = value;
                    // Clearing the date makes IsNotified false, so the next Distribute stamps the
                    // new person and OutstandingNotifications counts them. The name is not changed
                    // here and must be set separately.
                    mNotifiedDate.Text = string.Empty; //Need to reset the notified date
                    MarkDirtyNotify("PersonID", mPersonID);
                }
            }
        }

        /// <summary>
        /// Get name of Person name
        /// </summary>
        [Attributes.Visibility(Attributes.VisibilityTargets.PublicWebService)]
        [Attributes.SystemKeyField("PersonID")]
        public String PersonName
        {
            get
            {
                // A holder made with NewNotifiedOnly() keeps ID -1 and shows Unassigned. The
                // setter changes only the field, without dirty marking, and the name is never
                // among the saved parameters.
                if (mPersonID == -1)
                {
                    return "Unassigned";
                }

                return mPersonName;
            }

            set
            {
                mPersonName = value;
            }
        }

        /// <summary>
        /// When the cached text is empty, a read picks the department description, else the
        /// customer, else the supplier, and caches the choice. Example: with department blank and
        /// customer North, North is stored, and later reads return it even if the descriptions
        /// change. If all three are blank, the empty supplier text is stored and the choice runs
        /// again on the next read. The setter bypasses dirty marking.
        /// </summary>
        public String PersonDepartmentOrganisation
        {
            get
            {
                if (mPersonDepartmentOrganisation.Trim().Length == 0)
                {
                    if (mDepartmentDescription.Trim().Length > 0)
                    {
                        mPersonDepartmentOrganisation = mDepartmentDescription;
                    }
                    else if (mCustomerDescription.Trim().Length > 0)
                    {
                        mPersonDepartmentOrganisation = mCustomerDescription;
                    }
                    else
                    {
                        mPersonDepartmentOrganisation = mSupplierDescription;
                    }
                }

                return mPersonDepartmentOrganisation;
            }

            set
            {
                mPersonDepartmentOrganisation = value;
            }
        }


        /// <summary>
        /// Get/Set the notified date of the person
        /// </summary>
        public String NotifiedDate
        {
            get
            {
                // The format is applied on every read, so the text follows the shared date format;
                // an empty date yields an empty string, which OutstandingNotifications counts as
                // not notified.
                DateFormat.ApplyFormat(mNotifiedDate);
                return mNotifiedDate.Text;
            }

            set
            {
                if (value != mNotifiedDate.Text)
                {
                    mNotifiedDate.Text = value;
                    MarkDirtyNotify("NotifiedDate", mNotifiedDate);
                }
            }
        }

        /// <summary>
        /// Get the date the person was notified as a DateTime
        /// </summary>
        [Attributes.Visibility(Attributes.VisibilityTargets.PublicWebService)]
        public DateTime NotifiedDateTime
        {
            get
            {
                return mNotifiedDate.Date;
            }
        }

        /// <summary>
        /// Returns true if a person has been
        /// distributed to
        /// </summary>
        public bool IsNotified
        {
            get
            {
                return !mNotifiedDate.IsEmpty;
            }
        }

        /// <summary>
        /// PersonID of person who created the record
        /// </summary>
        [Attributes.Visibility(Attributes.VisibilityTargets.PublicWebService)]
        public Int32 CreatedByPersonID
        {
            get { return mCreatedByPersonID; }

            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }

        /// <summary>
        /// Set only by the ROPerson constructor, Fetch and CopyValuesTo.
        /// </summary>
        public bool PersonIsUser
        {
            get { return mPersonIsUser; }
        }

        /// <summary>
        /// The setter marks nothing dirty and the flag is never saved; the collection reads it to
        /// skip archived people when copying holders and when distributing.
        /// </summary>
        public bool PersonIsArchived
        {
            get{ return mPersonIsArchived;}
            set { mPersonIsArchived = value;}
        }
        #endregion
        #region BusinessObjectCreate
        /// <summary>
        /// Fills the creator with the current user only when none was assigned, so a value set
        /// through CreatedByPersonID is kept, and then runs the base defaults.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }

            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                System.Collections.ArrayList ret = new System.Collections.ArrayList();

                //for updates
                if (updateType == BusinessBaseUpdateType.Modify)
                {
                    ret.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
                }

                ret.Add(ConnectionFactory.GetParameter("@RevisionID", RevisionID, -1));
                ret.Add(ConnectionFactory.GetParameter("@PersonID", mPersonID, -1));
                ret.Add(ConnectionFactory.GetParameter("@NotifiedDate", mNotifiedDate.DBValue, null));

                if (updateType == BusinessBaseUpdateType.Insert)
                {
                    ret.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1));
                }

                return (IDataParameter[])ret.ToArray(typeof(System.Data.IDataParameter));

            }
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
            //override base implementation, do nothing this is a child object
        }
        #endregion
        #region BusinessObject IdentityRetrievable Implementation

        #region Criteria
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;
            public Criteria(int ID)
                : base(typeof(NotifiedOnly))
            {
                mID = ID;
            }
        }
        #endregion

        /// <summary>
        /// Looks up the record with the same ID in the parent's collection; the parent server
        /// object is expected to be a Document, and null is returned when there is no parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            return parentServerObject != null ? (parentServerObject as Document).NotifiedOnlyCollection.ItemByID(ID) : null;
        }

        /// <summary>
        /// Values flow from the argument into this instance. Person, name, organisation, formatted
        /// notified date and user flag are taken over, while creator and archived state are left
        /// alone. Nothing changes if the argument is not a NotifiedOnly.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            NotifiedOnly myInfo = dbObj as NotifiedOnly;

            if (myInfo != null)
            {
                mPersonID = myInfo.PersonID;
                mPersonName = myInfo.PersonName;
                mPersonDepartmentOrganisation = myInfo.PersonDepartmentOrganisation;
                mNotifiedDate.Text = myInfo.NotifiedDate;
                mPersonIsUser = myInfo.PersonIsUser;
            }
        }

        #endregion

        #region IBacchusSecurable Members

        /// <summary>
        /// Grants at once when the permissions loaded in ApplySecurity list the command. Otherwise
        /// the current user must be the parent document's creator, owner or author, and the base
        /// check must also pass. For example, the owner with a base grant gets true, while a user
        /// in none of the three roles gets false whatever the base says.
        /// </summary>
        override public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            if (ExtendedSecurityInfo.Any(objCmd => objCmd== cmd)) return true;
            else
            {
                 Document parentDocument = GetParentDocument();
                 int currentUserID = IdentityUtils.GetCurrentUserID();

                 return (parentDocument.CreatedByPersonID == currentUserID
                    || parentDocument.OwnerPersonID == currentUserID
                    || parentDocument.AuthorPersonID == currentUserID)
                    && base.HasSecurableCommand(cmd);
            }
        }
        #endregion

        /// <summary>
        /// Returns the stored name without the Unassigned substitution that PersonName makes.
        /// </summary>
        public override string FriendlyName
        {
            get { return mPersonName; }
        }

        /// <summary>
        /// Casts the thread principal's identity to BacchusIdentity. Its session and user IDs,
        /// together with this object's type and ID, select the instance permissions kept in
        /// ExtendedSecurityInfo.
        /// </summary>
        private void ApplySecurity()
        {
            SecurityClient securityClient = SecurityClient.GetInstance();
            BacchusIdentity ident = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(ident.SessionID, this, SecurableObjectType.NotifiedOnlyCopyHolderDBO, ident.UserID, base.ID);
        }
    }
}
