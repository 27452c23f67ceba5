using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// A contact person at a <see cref="Customer"/> 
	/// The ID property, used in combination with the
	/// CustomerID property, is the contact person's ID, and not the unique ID field
	/// of the Customer Contacts table
	/// </summary>
	[Serializable()]
	public class CustomerContact : PersonBase
	{
        /// <summary>
        /// The transaction object used to check for name uniqueness for this contact
        /// </summary>
        /// <remarks>Because we place the logic within IsNameUnique to decide how
        /// to retrieve the PersonName records in a transaction or otherwise, we can
        /// now call IsValid without any checking (as previously had to be the case
        /// to ensure the name check took place within the transaction).  This means that
        /// as long as we never call IsValid (or Save) after the transaction object has
        /// been disposed, we have no problems.
        /// The variable has to be non-serializable because a transaction is not
        /// serializable</remarks>
        [NonSerialized, NotUndoable]
        private IDbTransaction mCheckUniquenessTransaction;

        #region *** Constants ***
        private const int FirstNameLength = 200;
        private const int MiddleNameLength = 200;
        private const int LastNameLength = 200;
        private const int JobTitleLength = 200;
        private const int TelephoneNumberLength = 200;
        #endregion

        #region Constructors and object registration

        private CustomerContact()
        {
            // Marked as a child so it is saved through the customer's contacts collection, and
            // then registered with the object tracking.
            MarkAsChild();

            RegisterToObjects();
        }
        
        /// <summary>
        /// Constructor to create an empty <see cref="CustomerContact"/> with the
        /// ID given
        /// </summary>
        private CustomerContact(int ID)    // Prevent direct creation
            : this()
        {
            SetID(ID);
        }
		#endregion

        #region *** Public Properties ***
        /// <summary>
        /// The title of the contact (Dr, Mrs, etc.)
        /// </summary>
        [SystemKeyField("TitleID"), Visibility(VisibilityTargets.Details, Internal=true)]
        public string Title
        {
            get { return mTitleDescription; }
        }

        /// <summary>
        /// The contact's combined last and first names
        /// </summary>
        public string ContactName
        {
            // Uses the public properties, so the result is "Last, First" with whatever those
            // getters return.
            get { return LastName + ", " + FirstName; }
        }

        /// <summary>
        /// The contact's combined last, first and middle names
        /// </summary>
        public string FullName
        {
            get
            {
                // Unsaved edits are reflected by building the name from the fields; a clean object
                // returns the FullName stored in the database.
                if (IsDirty)
                    return mLastName + ", " + mFirstName + " " + mMiddleName;
                else
                    return mFullName;
            }
            set
            {
                mFullName = value;
                // Setting FullName marks the object dirty, so the getter then ignores this value
                // and builds the name from the parts.
                MarkDirtyNotify("FullName", mFullName, "");
            }
        }

        /// <summary>
        /// The email of the contact
        /// </summary>
        [Visibility(VisibilityTargets.Catalogue)]
        public string Email
        {
            get { return base.Email1; }
            set
            {
                base.Email1 = value;
                MarkDirtyNotify("Email", base.Email1, "");
            }
        }

        /// <summary>
        /// Is this contact deleted?
        /// </summary>
        public bool IsContactDeleted
        {
            get { return IsPersonDeleted; }
            set
            {
                IsPersonDeleted = value;
                MarkDirtyNotify("IsContactDeleted", IsPersonDeleted, "");
            }
        }

        /// <summary>
        /// Is this contact deleted?
        /// </summary>
        [Visibility(VisibilityTargets.Catalogue)]
        public override bool IsPersonDeleted
        {
            get { return base.IsPersonDeleted; }
            set { base.IsPersonDeleted = value; }
        }

        /// <summary>
        /// Indicates if the contact is a user or not
        /// </summary>
        [Visibility(VisibilityTargets.Catalogue)]
        public override bool IsUser
        {
            get { return base.IsUser; }
            set { base.IsUser = value; }
        }
		#endregion

		#region *** Public Methods ***   		
        /// <summary>
        /// Gets the parent customer for this contact
        /// </summary>
        /// <returns>The <see cref="Customer"/> parent for this object</returns>
        public Customer GetParentCustomer()
        {
            if (this.Parent != null)
            {
                return (this.Parent as CustomerContactsCollection).GetParentCustomer();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the value of the given object to this object
        /// </summary>
        /// <param name="dbObj">An object to copy from</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);
            CustomerContact custContact = dbObj as CustomerContact;
            if (custContact != null)
            {
                // After the base copy, the target also takes this contact's ID, so the copy points
                // at the same person.
                SetID(custContact.ID);
            }
        }

		/// <summary>
		/// Deletes this instance from the database
		/// </summary>
        public void DeleteContact()
		{
            // Only removes the contact from its parent collection; the database delete happens
            // when the parent is saved.
            RemoveFromCollection();			
		}

        /// <summary>
        /// Removes this instance from its parent's collection
        /// </summary>
        private void RemoveFromCollection()
        {
            CustomerContactsCollection collection = base.Parent as CustomerContactsCollection;
            if (collection != null)
            {
                collection.Remove(this);
            }
        }
		#endregion

		#region *** Factory Methods ***
        /// <summary>
        /// Factory method to create a new CustomerContact.
        /// Call this method from its corresponding parent object's AddNewCustomerContact method
        /// </summary>
        /// <param name="contact">The <see cref="CustomerContact"/> to copy</param>
        /// <returns>The <see cref="CustomerContact"/> newly created</returns>
        internal static CustomerContact NewCustomerContact(CustomerContact contact)
        {
            // The contact passed in is not used; this returns a blank contact with a new session
            // ID.
            return new CustomerContact(Session2.NewID);
        }

		/// <summary>
		/// Factory method to create a new empty CustomerContact
		/// Call this method from its corresponding parent object's AddNewContact method
		/// </summary>
		/// <returns>The <see cref="CustomerContact"/> newly created</returns>
		internal static CustomerContact NewCustomerContact()
		{
            return new CustomerContact(Session2.NewID);
		}

		/// <summary>
        /// Factory method to load a <see cref="CustomerContact"/> 
		/// </summary>
		/// <param name="ID">IDof the CustomerContact to load</param>
		/// <returns>The <see cref="CustomerContact"/> loaded</returns>
        internal static CustomerContact GetCustomerContact(int ID)
		{
			return Session2.Instance().GetObject(
				new Criteria(ID)) as CustomerContact;
		}

        internal static CustomerContact GetCustomerContact(SafeDataReader reader)
        {
            CustomerContact customerContact = new CustomerContact();
            customerContact.Fetch(reader);
            return customerContact;
        }
		#endregion
         
        /// <summary>
        /// This property returns an alias value which is used in determining
        /// which ID properties to use when retrieving schema information from the database.
        /// </summary>
        protected override string DBAlias
        {
            get { return "CustomerContact"; }
        }

        /// <summary>
        /// Before update is carried out, check that this customer has not
        /// been marked as no longer being a contact.  If it has, mark this person
        /// as being deleted.
        /// </summary>
        /// <param name="args">Arguments provided for the update operation</param>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            Customer parent = args.Parent as Customer;
            // A customer that is not visible has all its contacts flagged as deleted on save. This
            // assumes args.Parent is a Customer, and null throws here.
            if (!parent.IsVisible)
            {
                IsContactDeleted = true;
            }

            // The save transaction is kept so the name uniqueness check runs inside the same
            // transaction; it must not be used after that transaction is disposed.
            mCheckUniquenessTransaction = args.Transaction;

            base.DoBeforeUpdate(args);
        }

		/// <summary>
		/// Creates a new <see cref="CustomerContact"/>
		/// </summary>
		/// <param name="criteria"><see cref="Criteria"/></param>
		protected override void DataPortal_Create(object criteria)
		{			
			Criteria c = (Criteria)criteria;
			SetID(c.mID);
		}

		/// <summary>
		/// Load a CustomerContact from the database - called by Factory Method
		/// </summary>
		/// <param name="reader">Reader holding the values of the <see cref="CustomerContact"/></param>
		private void Fetch(SafeDataReader reader)
        { 
            SetID(reader.GetInt32("ID"));
			mCustomerID = reader.GetInt32("CustomerID");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mTitleID = reader.GetInt32("TitleID");
			mFirstName = reader.GetString("FirstName");
			mMiddleName = reader.GetString("MiddleName");
			mLastName = reader.GetString("LastName");
			mJobTitle = reader.GetString("JobTitle");
			mTelephoneNumber = reader.GetString("TelephoneNumber");
			mFullName = reader.GetString("FullName");
			mEmail1 = reader.GetString("Email1");
			mTitleDescription = reader.GetString("Title");
			mIsPersonDeleted = reader.GetBoolean("IsDeleted");
			mIsUser = reader.GetBoolean("IsUser");
			// Takes the first 8 bytes of the row version into VersionString for the concurrency
			// check.
			reader.GetBytes("Version", 0, this.VersionString, 0, 8);

			mOID = ID;

			// Marking as old last keeps the loaded values from leaving the contact flagged as new
			// or dirty.
			MarkOld();
		}
        /// <summary>
        /// Performs the modify update on this object
        /// </summary>
        /// <param name="helper">The helper to use to carry out the actual update in the
        /// database</param>
        /// <param name="args">Arguments for the update</param>
        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            //Override this method to ensure that the customer id is set 
            //for this object
            SetParentID((args.Parent as Customer).ID);
            // The parent ID is set from the owning customer before the base update builds its
            // parameters, because @CustomerID is read from ParentID.
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// Gets the corresponding server-side object from the given parent
        /// object
        /// </summary>
        /// <param name="parentServerObject">The parent object</param>
        /// <returns>A reference to the <see cref="CustomerContact"/> 
        /// retrieved from the parent, or null if no parent is available
        /// </returns>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as Customer).CustomerContactsCollection.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
		/// Assigns any server-side default values to the given object
		/// </summary>
		protected override void AssignServerDefaults()
		{
			// -1 means no creator has been set yet; the current user is filled in only in that
			// case, so an existing creator is never replaced.
			if (mCreatedByPersonID == -1)
			{
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}

			base.AssignServerDefaults();
		}

		/// <summary>
		/// Adds the delayed rules that are to be checked for a CustomerContact
		/// </summary>
		protected override void CheckDelayedRules()
		{
			// The uniqueness check hits the database, so it is kept to the delayed rules rather
			// than run on every property change.
			BrokenRules.Assert("NameNotUnique", "The name of this contact is not unique in the system", "Contact", !IsNameUnique());
			CheckSimpleRules();			
		}
               
        /// <summary>
		/// Checks the object to make sure it is valid and that all the
		/// simple rules have been adhered to
		/// </summary>
		protected override void CheckSimpleRules()
		{					
			// Names are checked after trimming, so a name of only spaces counts as missing and
			// surrounding spaces do not count toward the 200 limit.
			BrokenRules.Assert("NoFirstName", "A Forename for the Contact must be specified", "FirstName", mFirstName.Trim().Length == 0);
			BrokenRules.Assert("FirstNameLengthExceeded", string.Format("The Forename has exceeded the maximum length of {0}", FirstNameLength.ToString()), "FirstName", mFirstName.Trim().Length > FirstNameLength);
			BrokenRules.Assert("MiddleNameLengthExceeded", string.Format("The middle name has exceeded the maximum length of {0}", MiddleNameLength.ToString()), "MiddleName", mMiddleName.Trim().Length > MiddleNameLength);
			BrokenRules.Assert("LastNameLengthExceeded", String.Format("The Surname has exceeded the maximum length of {0}", LastNameLength.ToString()), "LastName", mLastName.Trim().Length > LastNameLength);
			BrokenRules.Assert("NoLastName", "A Surname must be specified for the Contact", "LastName", mLastName.Trim().Length == 0);
			BrokenRules.Assert("JobTitleLengthExceeded", String.Format("The job title has exceeded the maximum length of {0}", JobTitleLength.ToString()), "JobTitle", mJobTitle.Trim().Length > JobTitleLength);
			BrokenRules.Assert("TelephoneNumberLengthExceeded", String.Format("The telephone number has exceeded the maximum length of {0}", TelephoneNumberLength.ToString()), "TelephoneNumber", mTelephoneNumber.Trim().Length > TelephoneNumberLength);
			base.CheckSimpleRules();
		}
		
		#region Data Access - overrides
		/// <summary>
		/// Gets the parameters collection for the method specified
		/// </summary>
		/// <param name="updateType">Indicates the type of parameter list to retrieve.</param>
		/// <returns>An array with the required parameters</returns>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList parameters = new ArrayList();
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// @ID is only sent on update.
				parameters.Add(ConnectionFactory.GetParameter("@ID", this.ID));
			}

			parameters.Add(ConnectionFactory.GetParameter("@CustomerID", ParentID));
			parameters.Add(ConnectionFactory.GetParameter("@TitleID", mTitleID));
			parameters.Add(ConnectionFactory.GetParameter("@FirstName", mFirstName.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@MiddleName", mMiddleName.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@LastName", mLastName.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@JobTitle", mJobTitle.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@TelephoneNumber", mTelephoneNumber.Trim(), string.Empty));
			// Email1 is sent twice, once as @EMail1 and once as @PrimaryEmailAddress, so the
			// procedure receives the same address under both names.
			parameters.Add(ConnectionFactory.GetParameter("@EMail1", this.Email1.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@IsDeleted", mIsPersonDeleted, null));
			parameters.Add(ConnectionFactory.GetParameter("@PrimaryEmailAddress", mEmail1.Trim(), string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@IsUser", mIsUser, null));
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				// The creator is only written on insert, so later updates never change it.
				parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID));
			}
            
            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}		

		/// <summary>
		/// Returns a new <see cref="Criteria"/> object for this object
		/// </summary>
		/// <returns>The <see cref="CriteriaBase"/> object to use to retrieve 
        /// the data for this object as well as contain additional information to 
        /// use during the retrieval operation</returns>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}		

		/// <summary>
		/// Method called to fetch the latest data from the database for the 
		/// CustomerContact
		/// </summary>
		protected override void ReFetch()
		{			
		}		

		/// <summary>
		/// Type of object
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
            get { return SecurableObjectType.CustomerContact; }
		}

		/// <summary>
		/// Returns the type of module this business object belongs to.
		/// </summary>
		protected override ModuleKey Module
		{
			get { return ModuleKey.Customers; }
		}		
		#endregion

        #region Private routines
        private bool IsNameUnique()
        {
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            // An empty middle name is passed as null so the procedure can treat it as absent; the
            // own ID is passed as well, and a count of 0 means no clash.
            int count = (int)helper.ExecuteScalar(mCheckUniquenessTransaction, "CheckPersonNameUnique",
                ID, mFirstName, (mMiddleName.Trim().Length > 0 ? mMiddleName : null), mLastName);

            return count == 0;
        }
        #endregion

		#region Helper classes
        /// <summary>
        /// Class to use to hold criteria for retrieving a <see cref="CustomerContact"/>
        /// </summary>
        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// ID of the <see cref="CustomerContact"/> to retrieve
            /// </summary>
            public int mID = -1;

            /// <summary>
            /// Creates a new instance of the <see cref="Criteria"/> class
            /// </summary>
            /// <param name="ID">ID of the <see cref="CustomerContact"/> to retrieve</param>
            public Criteria(int ID)
                : base(typeof(CustomerContact))
            {
                mID = ID;
            }
        }
		#endregion
	}
}
