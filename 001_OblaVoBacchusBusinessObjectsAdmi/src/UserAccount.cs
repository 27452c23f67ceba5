/*
 * Business object for a person record. The person is either an employee tied to a department or a
 * contact tied to a customer or supplier, and can also be a sign-in user with a hashed password, a
 * licence type, static roles, permissions and deputies. Instances come from the static factories,
 * which use Session2 and the data-portal overrides: one row is read through SelectUserAccountByPK
 * and the child collections are then loaded. Property setters change a field only when the new
 * value differs, and they report the change through MarkDirtyNotify. Setting a department,
 * customer or supplier ID resets the other two to -1, so the three stay mutually exclusive. Saving
 * goes through the overridden base-class hooks: simple and database-backed validation rules,
 * parameter building, insert and modify preparation, child collection updates, and security cache
 * resets before and after the update.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using System.Security.Cryptography;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;
using OblaVo.Utilities;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	#region UserAccount

	/// <summary>
	/// Represents a person
	/// </summary>
	[Serializable]
	[AuditLogFriendlyName("FullName")]
	public class UserAccount : BacchusAuditableBase, IPermissionAssignable, IGroupMembershipAssignable
	{
		#region Constructors

		/// <summary>
		/// Private, so instances come only from the factories below. Field initialisers run before
		/// this body, so RegisterToObjects sees the freshly created empty child collections.
		/// </summary>
		private UserAccount()
		{
			RegisterToObjects();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so registration happens before the ID is
		/// set. NewUserAccount uses it with an ID from Session2.NewID.
		/// </summary>
		private UserAccount(int ID) : this()
		{
			SetID(ID);
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Import roles & permissions from another user account
		/// </summary>
		/// <param name="clippedObject"></param>
		public void ImportPropertiesFrom(UserAccount clippedObject)
		{
			// Import data
			foreach(UserStaticRole role in clippedObject.StaticRoles)
			{
				// Roles are matched by StaticRoleID, so a role this account already holds is
				// skipped rather than added twice.
				if (!StaticRoles.Contains(role.StaticRoleID))
				{
					// The new role entry is created for this account's ID, not for the ID of the
					// account being copied from.
					StaticRoles.AddNewUserStaticRole(ID, role);
				}
			}
		
			// Permissions are matched by CommandID only. A permission that already exists here
			// keeps its own StateDef even when the source's StateDef differs.
			foreach(Permission perm in clippedObject.Permissions)
			{
				Boolean exists = Permissions.Contains(perm.CommandID);
				if(!exists)
				{
					Permission np = Permissions.AddNewPermission(perm.CommandID);
					// An empty StateDef on the source leaves the new permission's StateDef as
					// AddNewPermission created it.
					if(perm.StateDef != "")
					{
						np.StateDef = perm.StateDef;
					}
				}
			}
			// Assigned through the property, so it is marked dirty and notified like a user edit.
			// Roles, permissions and this licence type are all that this method takes from the
			// source.
			PriorityLicenceType = clippedObject.PriorityLicenceType;
		}


		/// <summary>
		/// If we passed in a department path, we now want to look it up
		/// and use the corresponding ID. This is because on the client
		/// we cannot look up the department path in the library table.
		/// </summary>
		private void UpdateDepartmentID()
		{
			// Runs only when a path was supplied and no ID is known yet, for example when
			// DepartmentPath was set on the client while DepartmentID is still -1. When both are
			// set, the existing ID is kept and the path is not checked against it.
			if (mDepartmentPath != string.Empty && mDepartmentID == -1)
			{
				using (IDbConnection cn = CreateConnection())
				{
					cn.Open();
					try
					{
						AdoHelper helper = AdoHelper.CreateHelper(Provider);
						using (SafeDataReader reader = new SafeDataReader(
								   helper.ExecuteReader(cn, "SelectDepartmentByPath", new object[] {mDepartmentPath})))
						{
							try
							{
								if (reader.Read())
								{
									// Only the first matching row is used. If no department has
									// this path, mDepartmentID stays -1.
									mDepartmentID = reader.GetInt32("ID");
								}
							}
							finally
							{
								reader.Close();
							}
						}
					}
					finally
					{
						cn.Close();
					}
				}
			}
		}
		#endregion Methods

		#region Properties

		/// <summary>
		/// Returns true if the object is safe to delete.
		/// </summary>
		public bool IsSafeToDelete
		{
			get
			{
				// Every read runs a new PersonDeleteStatusCheck lookup for this ID, so the answer
				// is not cached on the object.
				PersonDeleteStatusCheck refcheck = PersonDeleteStatusCheck.GetPersonDeleteStatusCheck(ID);
				return !refcheck.IsReferenced;
			}
		}

		/// <summary>
		/// Returns yes or no depending on whether person is still employed
		/// </summary>
		public string IsEnabled
		{
			get
			{
				// Follows IsEmployee only, not IsUser or IsArchived; an archived employee still
				// reports "Yes".
				if (IsEmployee)
				{
					return "Yes";
				}
				else
				{
					return "No";
				}
			}
		}

		public bool IsRestricted
		{
			get
			{
				// Only exactly 0 counts as unrestricted. The field default of -1 and any positive
				// value both return true.
				if (mPriorityLicenceType == 0)
				{
					return false;
				}
				return true;
			}
		}

		public String AssignedLicenceType
		{
			get
			{
				// The licence display info is fetched on first use and then reused by later reads
				// on this instance.
				if(mLicenceDisplayInfo == null)
				{
					mLicenceDisplayInfo = LicenceDisplayInfo.GetLicenceDisplayInfo();
				}
				if(IsUser)
				{
					// Positive licence types are not looked up one by one. Every positive value
					// shows the display name of the RestrictionType held in LicenceDisplayInfo.
					if(mPriorityLicenceType>0)
					{
						return CountableKey.GetDisplayName(mLicenceDisplayInfo.RestrictionType);
					}
					else
					{
						// Zero or negative values are cast straight to CountableKeyType, so the -1
						// default reaches GetDisplayName as an enum value of -1.
						return CountableKey.GetDisplayName((CountableKeyType) mPriorityLicenceType);

					}
				}
				// Accounts that cannot sign in show "Disabled" whatever their licence type.
				return "Disabled";
			}
		}

		public PersonContactType PersonType
		{
			get
			{
				// Customer is tested before supplier, so a record with both IDs set counts as a
				// customer. A non-employee with neither ID is reported as Employee even when
				// archived. Example: IsEmployee false, CustomerID 12, IsArchived true gives
				// ArchivedCustomer.
				if (!IsEmployee)
				{
					if (mCustomerID > -1)
					{
						if (IsArchived)
						{
							return PersonContactType.ArchivedCustomer;
						}
						else
						{
							return PersonContactType.Customer;
						}
					}
					else if (mSupplierID > -1)
					{
						if (IsArchived)
						{
							return PersonContactType.ArchivedSupplier;
						}
						else
						{
							return PersonContactType.Supplier;
						}
					}
					else
					{
						return PersonContactType.Employee;
					}
				}
				else
				{
					if (IsArchived)
					{
						return PersonContactType.ArchivedEmployee;
					}
					else
					{
						return PersonContactType.Employee;
					}
				}
			}
		}

		public string DepartmentOrganisation
		{
			get
			{
				// A value stored through the setter takes priority over the path derived from
				// PersonType. Storing an empty string switches back to the derived path.
				if(bindingDept != "")
				{
					return bindingDept;
				}
				// The archived and live variants of each type give the same path; for example, an
				// ArchivedSupplier shows mSupplierPath.
				switch (PersonType)
				{
					case PersonContactType.None:
						return String.Empty;
					case PersonContactType.Archived:
						return String.Empty;
					case PersonContactType.Customer:
						return this.mCustomerPath;
					case PersonContactType.ArchivedCustomer:
						return this.mCustomerPath;
					case PersonContactType.Employee:
						return this.mDepartmentPath;
					case PersonContactType.ArchivedEmployee:
						return this.mDepartmentPath;
					case PersonContactType.Supplier:
						return this.mSupplierPath;
					case PersonContactType.ArchivedSupplier:
						return this.mSupplierPath;
					default:
						return String.Empty;
				}
			}
			set
			{
				// Only kept in memory: it is not marked dirty and is not among the parameters
				// built by GetParametersCollection.
				bindingDept = value;
			}
		}

		public int DepartmentID
		{
			get { return mDepartmentID; }
			set
			{
				// Setting a department clears the customer and supplier IDs through the fields, so
				// only DepartmentID is reported as changed. mIsEmployee is not touched here.
				if (value != mDepartmentID)
				{
					mCustomerID = -1;
					mSupplierID = -1;
					mDepartmentID = value;
					MarkDirtyNotify("DepartmentID", mDepartmentID);
				}
			}
		}

		/// <summary>
		/// A Person's Organisation name is either a customer or a supplier name.
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string OrganisationName
		{
			get
			{
				// Only live customers and suppliers have an organisation name; archived contacts
				// and employees return an empty string.
				switch (PersonType)
				{
					case PersonContactType.Customer:
						return CustomerName;
					case PersonContactType.Supplier:
						return SupplierName;
					default:
						return string.Empty;
				}
			}
		}

		public int TitleID
		{
			get { return mTitleID; }
			set
			{
				if (value != mTitleID)
				{
					mTitleID = value;
					MarkDirtyNotify("TitleID", mTitleID);
				}
			}
		}

		public int OutstandingWorkloadCount
		{
			get { return mOutstandingWorkloadCount; }
			set
			{
				if (value != mOutstandingWorkloadCount)
				{
					mOutstandingWorkloadCount = value;
					MarkDirtyNotify("OutstandingWorkloadCount", mOutstandingWorkloadCount);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		[SystemKeyField("TitleID")]
		public string Title { get { return mTitle; } }

		[VisibilityAttribute(VisibilityTargets.Normal)]
		[ActionSubType(ActionSubType.LockedOut)]
		public bool IsLockedOut
		{
			get
			{
				return mIsLockedOut;
			}
		}

		public string PasswordExpires
		{
			// Exposed as the SmartDate's text. The setter compares strings, so the same date
			// written in another format still counts as a change.
			get { return this.mPasswordExpires.Text; }
			set
			{
				if (value != this.mPasswordExpires.Text)
				{
					this.mPasswordExpires.Text = value;
					// The change is reported under the name "EndDate", and with the SmartDate
					// object rather than the text.
					this.MarkDirtyNotify("EndDate", this.mPasswordExpires);
				}
			}
		}

		public Boolean UseExpiry
		{
			get { return mUseExpiry; }
			set
			{
				if (value != mUseExpiry)
				{
					mUseExpiry = value;
					MarkDirtyNotify("UseExpiry", mUseExpiry);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		[SystemKeyField("DepartmentID")]
		public string DepartmentPath
		{
			get
			{

				return mDepartmentPath;
			}
			set
			{
				// Stored without marking the object dirty. UpdateDepartmentID converts it into
				// mDepartmentID during insert or modify when no ID is set.
				mDepartmentPath = value;

			}
		}

		public string DepartmentName
		{
			get
			{
				return PathUtilities.GetPathLeaf(DepartmentPath);
			}
		}

		public void SetCustomer(ROCustomer customer)
		{
			// The customer path is written to the field first, then the ID goes through the
			// property. The property clears the department and supplier IDs, but mDepartmentPath
			// and mSupplierPath keep their old text.
			mCustomerPath = customer.FullName;
			CustomerID = customer.ID;
		}

		public int CustomerID
		{
			get { return mCustomerID; }
			set
			{
				// Same exclusivity as DepartmentID: the supplier and department IDs are reset
				// through their fields, so only CustomerID is notified.
				if (value != mCustomerID)
				{
					mSupplierID = -1;
					mDepartmentID = -1;
					mCustomerID = value;
					MarkDirtyNotify("CustomerID", mCustomerID);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal, Internal = true)]
		[SystemKeyField("CustomerID")]
		public string CustomerPath
		{
			get { return mCustomerPath; }
		}

		public string CustomerName
		{
			get
			{
				return PathUtilities.GetPathLeaf(CustomerPath);
			}
		}

		public string Email1
		{
			get { return mEmail1; }
			set
			{
				if (value != mEmail1)
				{
					mEmail1 = value;
					MarkDirtyNotify("Email1", mEmail1);
				}
			}
		}


		public void SetSupplier(ROSupplier supplier)
		{
			// Mirrors SetCustomer: the path is set directly, then the ID through the property,
			// which clears the department and customer IDs.
			mSupplierPath = supplier.FullName;
			SupplierID = supplier.ID;

		}
		public int SupplierID
		{
			get { return mSupplierID; }
			set
			{
				// Clears the department and customer IDs through the fields, so only SupplierID is
				// notified.
				if (value != mSupplierID)
				{
					mDepartmentID = -1;
					mCustomerID = -1;
					mSupplierID = value;

					MarkDirtyNotify("SupplierID", mSupplierID);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal, Internal = true)]
		[SystemKeyField("SupplierID")]
		public string SupplierPath
		{
			get { return mSupplierPath; }
		}
		public string SupplierName
		{
			get
			{
				return PathUtilities.GetPathLeaf(SupplierPath);
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public int Type
		{
			get { return mType; }
			set
			{
				if (value != mType)
				{
					mType = value;
					MarkDirtyNotify("Type", mType);
				}
			}
		}

		public int CreatedByPersonID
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

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string UserName
		{
			get { return mUserName; }
			set
			{
				if (value != mUserName)
				{
					mUserName = value;
					MarkDirtyNotify("UserName", mUserName);
				}
			}
		}

		public bool ServerValidatePassword
		{
			// Write-only switch read by CheckDelayedRules; the password-history rule runs only
			// while this is true.
			set { mServerValidatePassword = value; }
		}

		public string Password
		{
			set
			{
				// The clear-text value is not kept. It is hashed with SHA-512 through
				// Cryptography.GetHash, and only the hash is compared and stored.
				string newPasswordHash = Cryptography.GetHash<SHA512Managed>(value);

				if (mPasswordHash != newPasswordHash)
				{
					mPasswordHash = newPasswordHash;
					MarkDirtyNotify("PasswordHash", mPasswordHash);
					// PasswordReset tells DoModifyUpdate that the password changed on this
					// instance. The hash version is set to 2 for hashes produced here.
					PasswordReset = true;
					mPasswordHashVersion = 2;
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal, Hidden = true)]
		[ActionSubType(ActionSubType.PasswordHistory)]
		public string PasswordHash
		{
			get { return mPasswordHash; }
		}

		[VisibilityAttribute(VisibilityTargets.Normal, Hidden = true)]
		public int PasswordHashVersion
		{
			get { return mPasswordHashVersion; }
		}

		public int AcademyID
		{
			get { return mAcademyID; }
			set
			{
				if (value != mAcademyID)
				{
					mAcademyID = value;
					MarkDirtyNotify("AcademyID", mAcademyID);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string FirstName
		{
			get { return mFirstName; }
			set
			{
				if (value != mFirstName)
				{
					mFirstName = value;
					MarkDirtyNotify("FirstName", mFirstName);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string MiddleName
		{
			get { return mMiddleName; }
			set
			{
				if (value != mMiddleName)
				{
					mMiddleName = value;
					MarkDirtyNotify("MiddleName", mMiddleName);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string LastName
		{
			get { return mLastName; }
			set
			{
				if (value != mLastName)
				{
					mLastName = value;
					MarkDirtyNotify("LastName", mLastName);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string JobTitle
		{
			get { return mJobTitle; }
			set
			{
				if (value != mJobTitle)
				{
					mJobTitle = value;
					MarkDirtyNotify("JobTitle", mJobTitle);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string TelephoneNumber
		{
			get { return mTelephoneNumber; }
			set
			{
				if (value != mTelephoneNumber)
				{
					mTelephoneNumber = value;
					MarkDirtyNotify("TelephoneNumber", mTelephoneNumber);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public bool IsArchived
		{
			get { return mIsArchived; }
			set
			{
				if (value != mIsArchived)
				{
					mIsArchived = value;
					MarkDirtyNotify("IsArchived", mIsArchived);
				}
			}
		}

		public string FullName
		{
			get { return mFullName; }
			set
			{
				String first;
				String middle;
				String last;
				
				// Only the three name parts are updated, each through its own setter. mFullName
				// itself is unchanged, so the getter keeps the value loaded by Fetch or
				// CopyValuesTo.
				PersonBase.SplitName(value, out first, out middle, out last);
				FirstName = first;
				MiddleName = middle;
				LastName = last;
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string ActiveDirectoryAlias
		{
			get { return mActiveDirectoryAlias; }
			set
			{
				if (value != mActiveDirectoryAlias)
				{
					mActiveDirectoryAlias = value;
					MarkDirtyNotify("ActiveDirectoryAlias", mActiveDirectoryAlias);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string UserPrincipleName
		{
			get { return mUserPrincipleName; }
			set
			{
				if (value != mUserPrincipleName)
				{
					mUserPrincipleName = value;
					MarkDirtyNotify("UserPrincipleName", mUserPrincipleName);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public int PriorityLicenceType
		{
			get { return mPriorityLicenceType; }
			set
			{
				if (value != mPriorityLicenceType)
				{
					mPriorityLicenceType = value;
					MarkDirtyNotify("PriorityLicenceType", mPriorityLicenceType);
				}
			}
		}

		public bool IsEmployee
		{
			get
			{
				return mIsEmployee;
			}
			set
			{
				// Sets the field without comparing, then clears the IDs that do not fit the new
				// kind of person.
				mIsEmployee = value;
				if (mIsEmployee)
				{
					// Going through the properties means a reset that really changes a value also
					// clears the other IDs. Example: a contact with CustomerID 7 switched to
					// employee gets CustomerID -1, and that setter also sets mDepartmentID to -1.
					CustomerID = -1;
					SupplierID = -1;
					TypeName = "Employee";
				}
				else
				{
					DepartmentID = -1;
					TypeName = "Contact";
				}

				// Always notifies, even when the value did not change, and uses an empty property
				// name.
				MarkDirtyNotify("", null);
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string TypeName
		{
			get
			{
				return mTypeName;
			}
			set
			{
				mTypeName = value;
			}
		}

		[VisibilityAttribute(VisibilityTargets.Normal)]
		[ActionSubType(ActionSubType.CanSignIn)]
		public bool IsUser
		{
			get
			{
				return mIsUser;
			}
			set
			{
				if (value != mIsUser)
				{
					mIsUser = value;
					if(mIsUser)
					{
						// Granting sign-in clears any lockout; revoking it leaves IsLockedOut as
						// it was.
						mIsLockedOut = false;
					}
					MarkDirtyNotify("", null);
				}
			}
		}
		[VisibilityAttribute(VisibilityTargets.Normal)]
		public string PrimaryEmailAddress
		{
			get
			{
				// Index 0 gives Email1, 1 the second address and 2 the third. Any other value,
				// including the -1 default, falls back to Email1.
				switch (DefaultEmailIndex)
				{
					case 0:
						return Email1;
					case 1:
						return mEmail2;
					case 2:
						return mEmail3;
					default:
						return Email1;
				}
			}

		}
		private int DefaultEmailIndex
		{
			get
			{
				return mDefaultEmailIndex;
			}
		}
		public DeputyCollection Deputys
		{
			get { return mDeputyCollection; }
		}

		public UserStaticRoleCollection StaticRoles
		{
			get { return mUserStaticRoleCollection; }
		}

		public ROEffectivePermissionCollection EffectivePermissions
		{
			get { return mROEffectivePermissionCollection; }
		}

		#endregion Properties

		#region Add, Get and Delete

		public static UserAccount NewUserAccount()
		{
			// No database access here: the new object only receives an ID from Session2.NewID.
			return new UserAccount(Session2.NewID);
		}

		public static UserAccount GetUserAccount(int ID)
		{
			// Loads through Session2 with a Criteria; the "as" cast yields null if the returned
			// object is not a UserAccount.
			return Session2.Instance().GetObject(new Criteria(ID)) as UserAccount;
		}

		internal static UserAccount GetUserAccount(SafeDataReader reader, Boolean textBased)
		{
			// Used when a query has already positioned the reader on a row. textBased is passed as
			// the fetchChildren flag, so false skips the child collection queries.
			UserAccount ua = new UserAccount();
			ua.Fetch(reader, textBased);
			return ua;
		}
		#endregion

		#region Persistence

		#region Data Access

		/// <summary>
		/// Loads default values for the <see cref="UserAccount"/> object properties/fields.
		/// </summary>
		protected override void DataPortal_Create(object criteria)
		{
			// Creation only assigns the ID from the criteria; every other field keeps its
			// initialiser default.
			Criteria crit = (Criteria) criteria;
			SetID(crit.mID);
		}

		/// <summary>
		/// Loads a <see cref="UserAccount"/> object from the database, based on given criteria.
		/// </summary>
		/// <param name="criteria">The ID of the <see cref="UserAccount"/> to load.</param>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria) criteria;
			// Delegates to Fetch(int), which ReFetch also uses, so both paths load the same way.
			Fetch(crit.mID);
		}

		/// <summary>
		/// Loads a <see cref="UserAccount"/> object from the database, based on given criteria.
		/// </summary>
		protected override void Fetch(int fetchID)
		{
			// mOID is set before the read so it holds the requested ID even if no row comes back.
			// When a row is found, Fetch(reader) sets it again from that row.
			mOID = fetchID;
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(
							   helper.ExecuteReader(cn, "SelectUserAccountByPK", new object[] {fetchID})))
					{
						try
						{
							if (reader.Read())
							{
								Fetch(reader, true);
							}
							else
							{
								// A missing row does not throw. The object keeps its field
								// defaults and gets ID -1.
								SetID(-1);
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}

		/// <summary>
		/// Loads a <see cref="UserAccount"/> object from the given SafeDataReader.
		/// </summary>
		/// <param name="reader">The SafeDataReader to use.</param>
		private void Fetch(SafeDataReader reader, bool fetchChildren)
		{
			SetID(reader.GetInt32("ID"));
			// Fields are assigned directly, bypassing the setters. Loading therefore neither marks
			// properties dirty nor triggers the ID clearing done by the DepartmentID, CustomerID
			// and SupplierID setters.
			mDepartmentID = reader.GetInt32("DepartmentID");
			mCustomerID = reader.GetInt32("CustomerID");
			mSupplierID = reader.GetInt32("SupplierID");
			mType = reader.GetInt32("Type");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mUserName = reader.GetString("UserName");
			mPasswordHash = reader.GetString("PasswordHash");
			mFirstName = reader.GetString("FirstName");
			mMiddleName = reader.GetString("MiddleName");
			mLastName = reader.GetString("LastName");
			mJobTitle = reader.GetString("JobTitle");
			mTelephoneNumber = reader.GetString("TelephoneNumber");
			// The IsDeleted column is what this object exposes as IsArchived.
			mIsArchived = reader.GetBoolean("IsDeleted");
			mFullName = reader.GetString("FullName");
			// The 8-byte row version is copied into VersionString.
			reader.GetBytes("Version", 0, VersionString, 0, 8);

			mActiveDirectoryAlias = reader.GetString("ActiveDirectoryAlias");
			mPriorityLicenceType = reader.GetInt32("PriorityLicenceType");
			mIsUser = reader.GetBoolean("IsUser");
			mIsLockedOut = reader.GetBoolean("IsLockedOut");
			mDepartmentPath = reader.GetString("DepartmentPath");
			mCustomerPath = reader.GetString("CustomerPath");
			mSupplierPath = reader.GetString("SupplierPath");
			mPasswordExpires = reader.GetSmartDate("PasswordExpires");
			mUseExpiry = reader.GetBoolean("UseExpiry");
			mEmail1 = reader.GetString("EMail1");
			mEmail2 = reader.GetString("EMail2");
			mEmail3 = reader.GetString("EMail3");
			mDefaultEmailIndex = reader.GetInt32("DefaultEmailIndex");
			mTitleID = reader.GetInt32("TitleID");
			mTitle = reader.GetString("Title");
			mOutstandingWorkloadCount = reader.GetInt32("OutstandingWorkloadCount");
			mPasswordHashVersion = reader.GetInt32("PasswordHashVersion");
			mUserPrincipleName = reader.GetString("UserPrincipleName");
			mAcademyID = reader.GetInt32("AcademyID");
			reader.GetBytes("Version", 0, VersionString, 0, 8);

			// Employee status is derived, not read from a column: both CustomerID and SupplierID
			// must be -1. A row with CustomerID 4 loads as a Contact.
			mIsEmployee = (mCustomerID == -1 && mSupplierID == -1);
			mTypeName = mIsEmployee ? "Employee" : "Contact";

			mOID = this.ID;
			// Called before the children load, so the object counts as existing and unchanged when
			// the collections are fetched for it.
			this.MarkOld();
			if (fetchChildren)
			{
				FetchChildren();
			}
		}

		/// <summary>
		/// Fetches the child objects
		/// - Permission collection
		/// </summary>
		private void FetchChildren()
		{
			// Each collection is replaced with the one loaded for this account.
			// EffectivePermissions is fetched here but is not saved by DoUpdateChildCollections.
			mDeputyCollection = DeputyCollection.GetDeputyCollection(this);
			mPermissionCollection = PermissionCollection.GetPermissionCollection(this);
			mUserStaticRoleCollection = UserStaticRoleCollection.GetUserStaticRoleCollection(this);
			mROEffectivePermissionCollection = ROEffectivePermissionCollection.GetROEffectivePermissionCollection(this);
			// Run again because the collection fields now hold different objects from those
			// created by the field initialisers.
			RegisterToObjects();
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			// Clears the SecurityClient cache before the base update, because a save of this
			// account can change its roles, permissions or licence type.
			SecurityClient.GetInstance().ClearSecurityCache();
			base.DoBeforeUpdate(args);
		}

		protected override void DoAfterUpdate(UpdateEventArgs args)
		{
			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			if (IsArchived)
			{
				// Once an archived person is saved, DeleteArchivedPersonReferences is run with the
				// person's ID.
				helper.ExecuteNonQuery(CreateConnection(), CommandType.StoredProcedure, DeleteArchivedPersonReferencesSprocName,
									   ConnectionFactory.GetParameter("PersonID", ID, -1));
			}
			base.DoAfterUpdate(args);
			// Called last, after the base update has finished, and only when the conditions in
			// ResetXpoSecurityCache hold.
			ResetXpoSecurityCache();
		}

		protected override void DoUpdateThis(UpdateEventArgs args)
		{
			base.DoUpdateThis(args);
			// Adds a "UserAccount"/"Updated" event after the base work; the insert, modify and
			// delete hooks add their own events the same way.
			args.AddEvent("UserAccount", "Updated");
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoDeleteUpdate(helper, args);
			args.AddEvent("UserAccount", "Deleted");
		}

		/// <summary>
		/// Inserts a new <see cref="UserAccount"/> object in the database.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The department path is resolved before base.DoInsertUpdate, so mDepartmentID is set
			// by the time the base insert runs.
			UpdateDepartmentID();
			// Every new account gets UseExpiry switched on and an expiry time 30 days before the
			// moment of saving. The stored date is therefore already in the past when the row is
			// written.
			UseExpiry = true;
			
			DateTime expiryDate = DateTime.Now;
			expiryDate = expiryDate.Subtract(new TimeSpan(30, 0, 0, 0));
			// DateTime.ToString formats with the current culture, and the text is passed to the
			// PasswordExpires setter. Going through the setters also marks both values dirty.
			PasswordExpires = expiryDate.ToString();

			base.DoInsertUpdate(helper, args);
			args.AddEvent("UserAccount", "Added");
		}

		/// <summary>
		/// Updates in the database all changes made to the <see cref="UserAccount"/> object.
		/// </summary>
		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
	        
			UpdateDepartmentID();
			// The current principal's identity must be a BacchusIdentity, or the cast throws. Only
			// a password change made by someone other than the account holder forces the past
			// expiry; a user changing their own password keeps the existing expiry settings.
			BacchusIdentity id = (BacchusIdentity) Thread.CurrentPrincipal.Identity;
			if (id.UserID != ID && PasswordReset)
			{
				UseExpiry = true;

				DateTime expiryDate = DateTime.Now;
				expiryDate = expiryDate.Subtract(new TimeSpan(30, 0, 0, 0));

				PasswordExpires = expiryDate.ToString();
			}
			base.DoModifyUpdate(helper, args);
			args.AddEvent("UserAccount", "Updated");
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args) //Update Child Collections
		{

			// Permissions are saved first, then static roles, then deputies; each collection
			// receives this object and the same event args.
			mPermissionCollection.Update(this, args);
			mUserStaticRoleCollection.Update(this, args);
			mDeputyCollection.Update(this, args);

		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// The argument is the source: values flow from dbObj into this object. Fields not
			// listed here keep their current values, for example the second and third e-mail,
			// PasswordExpires, UseExpiry, Type and the customer and supplier paths.
			UserAccount clone = dbObj as UserAccount;
			if (clone != null)
			{
				mPriorityLicenceType = clone.PriorityLicenceType;
				mDepartmentID = clone.mDepartmentID;
				mDepartmentPath = clone.DepartmentPath;
				mUserName = clone.UserName;
				mActiveDirectoryAlias = clone.ActiveDirectoryAlias;
				mUserPrincipleName = clone.UserPrincipleName;
				mPasswordHash = clone.mPasswordHash;
				mFirstName = clone.FirstName;
				mMiddleName = clone.MiddleName;
				mLastName = clone.LastName;
				mFullName = clone.FullName;
				mJobTitle = clone.JobTitle;
				mTelephoneNumber = clone.TelephoneNumber;
				mCustomerID = clone.CustomerID;
				mSupplierID = clone.SupplierID;
				mIsUser = clone.IsUser;
				mIsLockedOut = clone.IsLockedOut;
				mIsEmployee = clone.IsEmployee;
				mCreatedByPersonID = clone.CreatedByPersonID;
				mTitleID = clone.TitleID;
				mEmail1 = clone.Email1;
				mOutstandingWorkloadCount = clone.OutstandingWorkloadCount;
				mIsArchived = clone.IsArchived;
				mPasswordHashVersion = clone.mPasswordHashVersion;
				mAcademyID = clone.AcademyID;
			}
		}

		/// <summary>
		/// Ensures that the combination of FirstName, MiddleName and LastName is unique
		/// </summary>
		/// <returns>true or false</returns>
		private bool IsNameUnique()
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					ArrayList paramList = new ArrayList();
					// This record's ID is sent with the three name parts. The count returned by
					// CheckPersonNameUnique must be 0 for the name to count as unique.
					paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
					paramList.Add(ConnectionFactory.GetParameter("@FirstName", mFirstName));
					paramList.Add(ConnectionFactory.GetParameter("@MiddleName", mMiddleName));
					paramList.Add(ConnectionFactory.GetParameter("@LastName", mLastName));

					// Generate the return value.
					int count = (int) helper.ExecuteScalar(cn, "CheckPersonNameUnique", (IDataParameter[]) paramList.ToArray(typeof (IDataParameter)));
					return count == 0;
				}
				finally
				{
					cn.Close();
				}
			}
		}

		/// <summary>
		/// Ensures that the ADAlias is unique
		/// </summary>
		/// <returns>true or false</returns>
		private bool IsADAliasUnique()
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					ArrayList paramList = new ArrayList();
					// Same pattern as IsNameUnique: a count of 0 from CheckPersonADAliasUnique
					// means no conflict.
					paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
					paramList.Add(ConnectionFactory.GetParameter("@ADAlias", mActiveDirectoryAlias));

					// Generate the return value.
					int count = (int) helper.ExecuteScalar(cn, "CheckPersonADAliasUnique", (IDataParameter[]) paramList.ToArray(typeof (IDataParameter)));
					return count == 0;
				}
				finally
				{
					cn.Close();
				}
			}
		}

		/// <summary>
		/// Find out if a password has already been used and stored.
		/// </summary>
		/// <returns>Boolean indicating if the password has been used before.</returns>
		private bool PasswordHasAlreadyBeenUsed()
		{
			// Looks up the current mPasswordHash, so it must run after the Password setter has
			// produced the hash. That is why CheckDelayedRules calls it only when server-side
			// password validation is switched on.
			int checkPassID = -1;
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(
							   helper.ExecuteReader(cn, CommandType.Text,
													"SELECT ID FROM UsedPassword WHERE UsedPass = @UsedPass AND PersonID = @PersonID",
													new SqlParameter("@UsedPass", SqlDbType.NVarChar) { Value = (object) PasswordHash ?? string.Empty },
													new SqlParameter("@PersonID", SqlDbType.Int) { Value = ID }))
						)
					{
						try
						{
							if (reader.Read())
							{
								checkPassID = reader.GetInt32("ID");
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
			// Any matching row counts as a reused password; -1 serves as the not-found marker.
			if (checkPassID == -1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Find out if the user name already exists
		/// </summary>
		/// <returns>the ID of the other person with this user name, or -1 if there is none</returns>
		private int UserExists()
		{
			// Other rows only: the query excludes this record's ID, so re-saving an account under
			// its own user name is not a conflict. Only the first match's ID is returned.
			int returnID = -1;
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(
							   helper.ExecuteReader(cn, CommandType.Text,
							                        "SELECT ID FROM Person WHERE UserName = @UserName AND ID <> @ID",
							                        new SqlParameter("@UserName", SqlDbType.NVarChar) { Value = (object) UserName ?? string.Empty },
							                        new SqlParameter("@ID", SqlDbType.Int) { Value = ID }))
						)
					{
						try
						{
							if (reader.Read())
							{
								returnID = reader.GetInt32("ID");
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
			return returnID;
		}

		private bool IsPrincipleUserNameUnique()
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					// TOP(1) 1 yields one value when any other person holds this principal name.
					// ExecuteScalar returns null when no row exists, which means unique.
					object existingRecord = helper.ExecuteScalar(cn, CommandType.Text,
						"SELECT TOP(1) 1 FROM Person WHERE ID != @ID AND UserPrincipleName = @UserPrincipleName",
						new SqlParameter("@UserPrincipleName", SqlDbType.NVarChar, 200) { Value = mUserPrincipleName },
						new SqlParameter("@ID", SqlDbType.Int) { Value = ID });

					return existingRecord == null;
				}
				finally
				{
					cn.Close();
				}
			}
		}

		[Browsable(false)]
		public void DataPortalCheckDelayedRules()
		{
			// Public entry point that exposes the protected delayed checks; Browsable(false) hides
			// it from designers and property grids.
			CheckDelayedRules();
		}

		protected override void CheckDelayedRules()
		{
			// The account template is read on each check to decide whether password history
			// applies.
			PasswordChangeCheckType pct = AccountTemplate.GetAccountTemplate().PasswordChangeCheck;

			// Server side validation for Password - because the 
			// correct hash is generated at the server.
			if (mServerValidatePassword && pct == PasswordChangeCheckType.NeverSameAsAny)
			{
				// BrokenRules.Assert marks the named rule broken when its last argument is true
				// and clears it when false, so each condition below states the failure case.
				BrokenRules.Assert("PasswordExists", "Sorry, This password has already been used", "PasswordHash",
								   PasswordHasAlreadyBeenUsed());
			}

			// Ensure UserName is unique
			BrokenRules.Assert("UserNameExists", string.Format("There is already a person with username '{0}' in the system.", UserName),
							   "UserName", UserExists() != -1);
			// Ensure combination of forname, middlename, surname is unique
			BrokenRules.Assert("NameNotUnique", "Combination of Forename, Middle Name and Surname is not unique in system", "Person",
							   !IsNameUnique());
			// Empty aliases are not checked for uniqueness, so any number of people may leave the
			// alias blank; the same holds for the principal name below.
			if (!String.IsNullOrEmpty(mActiveDirectoryAlias))
			{
				// Ensure ADAlias is unique
				BrokenRules.Assert("ADAliasNotUnique", "Active Directory Alias is not unique in system", "Person", !IsADAliasUnique());
			}
			if (!String.IsNullOrEmpty(mUserPrincipleName))
			{
				BrokenRules.Assert("UserPrincipleNameExists", "Entered User Principal Name must be unique within this database!", "UserPrincipleName", !IsPrincipleUserNameUnique());
			}

			// Runs after this class's rules have been asserted.
			base.CheckDelayedRules();
		}

		protected override void CheckSimpleRules()
		{
			// The user-name rules apply only to accounts that can sign in, so a contact with no
			// user name passes.
			BrokenRules.Assert("HasValidUsername", "Your chosen username contains an invalid character '.", IsUser && UserName.IndexOf("'") > -1);
			BrokenRules.Assert("HasUserName", "You must enter a User Name", "UserName", IsUser && UserName == "");
			BrokenRules.Assert("HasFirstName", "You must enter a First Name for the user", "FirstName", FirstName == "");
			BrokenRules.Assert("HasLastName", "You must enter a Last Name for the user", "LastName", LastName == "");
			// A non-employee must belong to a customer or a supplier. No rule here requires an
			// employee to have a department.
			BrokenRules.Assert("NoContact", "An Organisation must be specified for the Record", "DepartmentOrganisationName", mSupplierID == -1 && mCustomerID == -1 && !mIsEmployee);
			// An empty e-mail passes; see EmailIsValid.
			BrokenRules.Assert("Email1", "Email1 is invalid", "EMail1", !EmailIsValid(Email1));
			// Lengths over 200 are reported by this separate rule, because UPNIsValid returns true
			// for such values without checking them.
			BrokenRules.Assert("UPNLength", "User Principal Name should not exceed 200 characters. ", "UserPrincipleName", (this.UserPrincipleName.Length > 200));
			BrokenRules.Assert("HasValidUPN", "Entered text does not meet User Principal Name requirements!", "UserPrincipleName", !UPNIsValid(UserPrincipleName));
			base.CheckSimpleRules();
		}

		private bool EmailIsValid(string emailAddress)
		{
			// Checks only that an @ exists and is neither the first nor the last character. "a@b"
			// is valid while "@b" and "a@" are not, several @ signs are allowed, and null or empty
			// input counts as valid.
			if (!String.IsNullOrEmpty(emailAddress))
			{
				int index = emailAddress.IndexOf("@");
				bool isPresent = index != -1;

				bool atNotFirstChar = (index == 0);
				bool atIsLastChar = (index == (emailAddress.Length - 1));

				return isPresent && !(atNotFirstChar || atIsLastChar);
			}
			return true;
		}
		/// <summary>
		/// Validates the User Principal Name against the standard set by ECMA-234 gABNF
		/// </summary>
		/// <param name="userPrincipleName">The User Principal Name to Validate</param>
		/// <returns>True if the UPN is valid, False if not.</returns>
		private bool UPNIsValid(string userPrincipleName)
		{

			// Empty values and values over 200 characters skip every check below and return true.
			if (userPrincipleName.Length <= 200 && !String.IsNullOrEmpty(userPrincipleName))
			{
				int index = userPrincipleName.IndexOf("@");

				if (index < 1 || userPrincipleName.Length - 1 == index || index != userPrincipleName.LastIndexOf("@"))
				{
					return false;
				}

				string localPart = userPrincipleName.Substring(0, index);
				string principleDomain = userPrincipleName.Substring(index + 1);

				// The local part may not end in a hyphen or a dot or contain two dots in a row.
				// These cases are rejected before the pattern checks.
				if (localPart.EndsWith("-") || localPart.EndsWith(".") || localPart.Contains(".."))
				{
					return false;
				}

				// regexUPN needs a letter or digit first and at least one more character, so a
				// one-character local part such as "j" fails.
				if (!regexUPN.IsMatch(localPart))
				{
					return false;
				}

				// The domain needs at least one dot between word characters: "corp.local" matches
				// but "corp" does not.
				if (!regexUPNDomain.IsMatch(principleDomain))
				{
					return false;
				}
			}

			return true;
		}
		private static readonly Regex regexUPN = new Regex(@"(^([a-zA-Z0-9][a-zA-Z0-9.'\-_!#^~]+$))", RegexOptions.Compiled); // matches valid UPN (here we check that first character is not a dot or special char(s))
		private static readonly Regex regexUPNDomain = new Regex(@"(^\w+([-.]\w+)*\.\w+([-.]\w+)*$)", RegexOptions.Compiled); // matches valid UPN domain name part
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses the base parameter set; insert and modify share the list below with a
			// few type-specific additions.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			ArrayList paramList = new ArrayList();
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// Modify identifies the row by @ID; no @ID is sent on insert.
				paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
			}
			paramList.Add(ConnectionFactory.GetParameter("@DepartmentID", mDepartmentID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@CustomerID", mCustomerID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@SupplierID", mSupplierID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@Type", mType, -1));
			paramList.Add(ConnectionFactory.GetParameter("@ActiveDirectoryAlias", mActiveDirectoryAlias));
			paramList.Add(ConnectionFactory.GetParameter("@UserName", mUserName));
			paramList.Add(ConnectionFactory.GetParameter("@PasswordHash", mPasswordHash));
			paramList.Add(ConnectionFactory.GetParameter("@FirstName", mFirstName));
			paramList.Add(ConnectionFactory.GetParameter("@MiddleName ", mMiddleName));
			paramList.Add(ConnectionFactory.GetParameter("@LastName", mLastName));
			paramList.Add(ConnectionFactory.GetParameter("@JobTitle", mJobTitle));
			paramList.Add(ConnectionFactory.GetParameter("@TelephoneNumber", mTelephoneNumber));
			paramList.Add(ConnectionFactory.GetParameter("@IsUser ", mIsUser, false));
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// @IsLockedOut is sent only on modify, so an insert does not pass a lockout value
				// from this object.
				paramList.Add(ConnectionFactory.GetParameter("@IsLockedOut ", mIsLockedOut, -1));
			}
			paramList.Add(ConnectionFactory.GetParameter("@IsDeleted", mIsArchived, null));

			if (updateType == BusinessBaseUpdateType.Insert)
			{
				// The creator comes from the signed-in identity at insert time, not from
				// mCreatedByPersonID.
				paramList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", ((BacchusIdentity) Thread.CurrentPrincipal.Identity).UserID, -1));
			}
			paramList.Add(ConnectionFactory.GetParameter("@Email1", mEmail1.Trim()));
			// The primary address is derived from DefaultEmailIndex and trimmed like Email1; the
			// second and third addresses are not sent as parameters of their own.
			paramList.Add(ConnectionFactory.GetParameter("@PrimaryEmailAddress", PrimaryEmailAddress.Trim()));
			paramList.Add(ConnectionFactory.GetParameter("@PriorityLicenceType", mPriorityLicenceType, -1));
			paramList.Add(ConnectionFactory.GetParameter("@PasswordExpires", mPasswordExpires.DBValue));
			paramList.Add(ConnectionFactory.GetParameter("@UseExpiry", mUseExpiry, null));
			paramList.Add(ConnectionFactory.GetParameter("@TitleID", mTitleID, -1));

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// The outstanding workload count is sent only on modify.
				paramList.Add(ConnectionFactory.GetParameter("OutstandingWorkloadCount", mOutstandingWorkloadCount, -1));
			}
			paramList.Add(ConnectionFactory.GetParameter("@PasswordHashVersion", mPasswordHashVersion, -1));
			paramList.Add(ConnectionFactory.GetParameter("@AcademyID", mAcademyID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@UserPrincipleName", mUserPrincipleName));
			return (IDataParameter[]) paramList.ToArray(typeof (IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			// Criteria built from the current ID, so the base class can reload or locate this same
			// record.
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{
			// Reloads from the database through the same path as DataPortal_Fetch.
			Fetch(ID);
		}

		#endregion Data Access

		#region Members

		private string DeleteArchivedPersonReferencesSprocName
		{
			get { return "DeleteArchivedPersonReferences"; }
		}

		/// <summary>
		/// Loaded on first use by AssignedLicenceType.
		/// </summary>
		private LicenceDisplayInfo mLicenceDisplayInfo;
		/// <summary>
		/// -1 means no department; the customer and supplier IDs below use -1 the same way. The ID
		/// setters keep at most one of the three set.
		/// </summary>
		private int mDepartmentID = -1;
		private int mCustomerID = -1;
		private int mSupplierID = -1;
		private int mType = -1;
		private int mCreatedByPersonID = -1;
		private bool mIsArchived = false;
		private String mUserName = "";
		private String mPasswordHash = "E6766B85194F1DC27D67A40E781F123E983FAF82921FF1A8329DC488DEDFE333CB24998F8CDCB2BD442017D2765861668161BBEFE23B55C98F4CF2421EC";
		/// <summary>
		/// New accounts start at hash version 2, the same version the Password setter assigns.
		/// </summary>
		private Int32 mPasswordHashVersion = 2;
		private String mFirstName = "";
		private String mMiddleName = "";
		private String mLastName = "";
		private String mJobTitle = "";
		private String mTelephoneNumber = "";
		private String mFullName = "";
		private String mActiveDirectoryAlias = "";
		private String mUserPrincipleName = "";
		/// <summary>
		/// The -1 default counts as restricted in IsRestricted.
		/// </summary>
		private int mPriorityLicenceType = -1;
		private Boolean mIsUser = false;
		private Boolean mIsLockedOut = false;
		/// <summary>
		/// New records start as employees, matching the -1 customer and supplier defaults.
		/// </summary>
		private Boolean mIsEmployee = true;
		private String mCustomerPath = string.Empty;
		private String mDepartmentPath = string.Empty;
		private String mSupplierPath = string.Empty;
		private SmartDate mPasswordExpires = new SmartDate(true);
		private bool mUseExpiry = false;
		/// <summary>
		/// Set only by the Password setter and read by DoModifyUpdate.
		/// </summary>
		private bool PasswordReset = false;
		private bool mServerValidatePassword = false;
		private String mEmail1 = String.Empty;
		private String mEmail2 = String.Empty;
		private String mEmail3 = String.Empty;
		private int mAcademyID = -1;
		/// <summary>
		/// -1 is outside 0 to 2, so PrimaryEmailAddress falls back to Email1.
		/// </summary>
		private int mDefaultEmailIndex = -1;
		private int mTitleID = -1;
		private String mTitle = String.Empty;
		private String mTypeName = String.Empty;
		private int mOutstandingWorkloadCount = -1;
		/// <summary>
		/// Override text for DepartmentOrganisation; it is never saved.
		/// </summary>
		private string bindingDept = "";

		/// <summary>
		/// The three updatable child collections are saved by DoUpdateChildCollections and replaced
		/// by FetchChildren on load.
		/// </summary>
		[AutoDispose] [AutoObserve] private DeputyCollection mDeputyCollection = DeputyCollection.NewDeputyCollection();
		[AutoDispose] [AutoObserve] private PermissionCollection mPermissionCollection = PermissionCollection.NewPermissionCollection();
		[AutoDispose] [AutoObserve] private UserStaticRoleCollection mUserStaticRoleCollection =
			UserStaticRoleCollection.NewUserStaticRoleCollection();

		/// <summary>
		/// Read-only view of effective permissions; it is replaced on fetch but never written back.
		/// </summary>
		private ROEffectivePermissionCollection mROEffectivePermissionCollection =
			ROEffectivePermissionCollection.NewROEffectivePermissionCollection();

		#endregion Members

		#endregion Persistence

		#region Nested Classes

		#region Period

		#region Criteria

		/// <summary>
		/// Class for entering criteria parameters for retrieving <see cref="UserAccount"/> objects.
		/// </summary>
		[Serializable]
		private class Criteria : CriteriaBase
		{
			#region Members
			/// <summary>
			/// ID the data-portal methods load or create; -1 until set by the constructor.
			/// </summary>
			public int mID = -1;
			#endregion Members

			#region Constructor
			public Criteria(int ID) : base(typeof (UserAccount))
			{
				mID = ID;
			}
			#endregion Constructor
		}

		#endregion Criteria

		#endregion Period
		#endregion Nested Classes

		#region IPermissionAssignable Members
        public override string FriendlyName
        {
            // Returns the numeric ID as text, not a person's name.
            get { return ID.ToString(); }
        }
        public string DisplayName
        {
            // Joins first and last name with a space and leaves out the middle name.
            get { return this.FirstName + " " + this.LastName; }
        }
		public PermissionCollection Permissions
		{
			get { return this.mPermissionCollection; }
			// Replacing the collection changes what DoUpdateChildCollections saves, and what
			// ImportPropertiesFrom checks and adds to.
			set { this.mPermissionCollection = value; }
		}

		public IList IsMemberOf
		{
			get { return this.mUserStaticRoleCollection; }
			// The value must be a UserStaticRoleCollection, or the cast throws.
			set { this.mUserStaticRoleCollection = (UserStaticRoleCollection) value; }
		}

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.User; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Core; }
		}
		#endregion

		#region Overrides

		protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
		{
			base.PopulateAuditLogEntry(args, logEntry);

			// When the server object's ID is -1 and this account can sign in, the entry also gets
			// the CanSignIn sub-type.
			if (args.ServerObject.ID == -1 && IsUser)
			{
				logEntry.ActionSubTypes |= ActionSubType.CanSignIn;
			}
		}

		#endregion

		private void ResetXpoSecurityCache()
		{
			// Runs only when an XPO cache service is registered, the object is valid and the
			// person can sign in. The refresh is given a connection for ConnectionID and this
			// account's ID.
			if (XpoDataPortalCacheLocator.Service != null && IsValid && IsUser)
			{
				XpoDataPortalCacheLocator.Service.RefreshUserSecurity(ServerConnectionRetriever.GetConnection(ConnectionID), ID);
			}
		}
	}

	#endregion UserAccount
}
