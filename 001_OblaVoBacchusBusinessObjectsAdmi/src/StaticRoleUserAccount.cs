/*
 * Represents one person's membership in a static role as a child object saved through its parent
 * StaticRole, carrying a copy of that person's details. It is either created with a new session ID
 * or loaded from a SafeDataReader row and then marked old. Setters mark it dirty only on real
 * changes, except IsEmployee, which resets other IDs instead. On insert the parent role's ID is
 * written into ParentStaticRoleID first, and only the person and role IDs are passed to the data
 * layer.
 */
using System;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	[Serializable]
	public class StaticRoleUserAccount : BacchusBusinessBase
	{
		#region variables
		/// <summary>
		/// Backs the IsArchived property, which reports changes under the name IsDeleted.
		/// </summary>
		private bool mIsDeleted = false;
		private bool mIsEmployee = false;
		private bool mIsUser = false;

		/// <summary>
		/// IDs start at -1 and strings empty until Fetch or a setter fills them.
		/// </summary>
		private int mParentStaticRoleID = -1;
		private int mMemberPersonID = -1;
		private int mDepartmentID = -1;
		private int mCustomerID = -1;
		private int mSupplierID = -1;
		private int mType = -1;
		private int mCreatedByPersonID = -1;

		private string mUserName = "";
		private string mPasswordHash = "";
		private string mFirstName = "";
		private string mMiddleName = "";
		private string mLastName = "";
		private string mJobTitle = "";
		private string mTelephoneNumber = "";
		private string mFullName = "";
		private string mActiveDirectoryAlias = "";

        private int mPriorityLicenceType = -1;
        /// <summary>
        /// Loaded from the DepartmentPath column.
        /// </summary>
        string mDeptPath = string.Empty;

		#endregion

		/// <summary>
		/// Private constructors leave the factory methods as the only way in; each instance is
		/// marked as a child before anything else.
		/// </summary>
		private StaticRoleUserAccount() { MarkAsChild(); }

		private StaticRoleUserAccount(int ID) : this() { SetID(ID); }

		#region Properties

		public int ParentStaticRoleID
		{
			get { return mParentStaticRoleID; }
			set
			{
				// Each setter compares first and calls MarkDirtyNotify only on a change, so
				// reassigning the current value keeps the object clean.
				if (value != mParentStaticRoleID)
				{
					mParentStaticRoleID = value;
					MarkDirtyNotify("ParentStaticRoleID", mParentStaticRoleID);
				}
			}
		}

		public int MemberPersonID
		{
			get { return mMemberPersonID; }
			set
			{
				if (value != mMemberPersonID)
				{
					mMemberPersonID = value;
					MarkDirtyNotify("MemberPersonID", mMemberPersonID);
				}
			}
		}

		public int DepartmentID
		{
			get { return mDepartmentID; }
			set
			{
				if (value != mDepartmentID)
				{
					mDepartmentID = value;
					MarkDirtyNotify("DepartmentID", mDepartmentID);
				}
			}
		}

        public string DeptPath
        {
            get { return mDeptPath; }
            set
            {
                if (value != mDeptPath)
                {
                    mDeptPath = value;
                    MarkDirtyNotify("DeptPath", mDeptPath);
                }
            }
        }

		public int CustomerID
		{
			get { return mCustomerID; }
			set
			{
				if (value != mCustomerID)
				{
					mCustomerID = value;
					MarkDirtyNotify("CustomerID", mCustomerID);
				}
			}
		}

		public int SupplierID
		{
			get { return mSupplierID; }
			set
			{
				if (value != mSupplierID)
				{
					mSupplierID = value;
					MarkDirtyNotify("SupplierID", mSupplierID);
				}
			}
		}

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

		public string PasswordHash
		{
			get { return mPasswordHash; }
			set
			{
				if (value != mPasswordHash)
				{
					mPasswordHash = value;
					MarkDirtyNotify("PasswordHash", mPasswordHash);
				}
			}
		}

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

		public bool IsArchived
		{
			get { return mIsDeleted; }
			set
			{
				// The notification is raised under "IsDeleted", not the property name.
				if (value != mIsDeleted)
				{
					mIsDeleted = value;
					MarkDirtyNotify("IsDeleted", mIsDeleted);
				}
			}
		}

		public string FullName
		{
			get { return mFullName; }
			set
			{
				if (value != mFullName)
				{
					mFullName = value;
					MarkDirtyNotify("FullName", mFullName);
				}
			}
		}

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
			get { return mIsEmployee; }
			set
			{
				// Assigned without a comparison or its own notification; setting true clears
				// CustomerID and SupplierID to -1, setting false clears DepartmentID. Those go
				// through their setters, so the object turns dirty only if a cleared ID was not
				// already -1: with CustomerID 12, setting true makes it -1 and marks it dirty.
				mIsEmployee = value;
				if (mIsEmployee)
				{
					this.CustomerID = -1;
					this.SupplierID = -1;
				}
				else
				{
					this.DepartmentID = -1;
				}
			}
		}

		public bool IsUser
		{
			get { return mIsUser; }
			set
			{
				if (value != mIsUser)
				{
					mIsUser = value;
					MarkDirtyNotify("IsUser", mIsUser);
				}
			}
		}
		#endregion

		#region Factory Methods

		public static StaticRoleUserAccount NewStaticRoleUserAccount()
		{
			// The ID comes from Session2.NewID.
			return new StaticRoleUserAccount(Session2.NewID);
		}

		internal static StaticRoleUserAccount GetStaticRoleUserAccount(SafeDataReader reader)
		{
			// The reader must already be on a row; Fetch reads it without advancing.
			StaticRoleUserAccount child = new StaticRoleUserAccount();
			child.Fetch(reader);
			return child;
		}

		#endregion

		#region DataAccess

		#region Criteria

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;

			public Criteria(int ID)
				: base(typeof(StaticRoleUserAccount))
			{
				mID = ID;
			}
		}

		#endregion

		#region implementation code

		protected override void DataPortal_Create(object criteria)
		{
			// Only sets the ID from the criteria; nothing is read from the database.
			Criteria c = (Criteria)criteria;
			SetID(c.mID);
		}

		private void Fetch(SafeDataReader reader)
		{
			// The ID column fills both the object ID and MemberPersonID, so after a load the two
			// are equal; the parent role comes from the StaticRoleID column. Fields are assigned
			// directly, so loading raises no notifications.
			SetID(reader.GetInt32("ID"));
			this.mMemberPersonID = reader.GetInt32("ID");
			mParentStaticRoleID = reader.GetInt32("StaticRoleID");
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
			mIsDeleted = reader.GetBoolean("IsDeleted");
			mFullName = reader.GetString("FullName");
			// Copies eight bytes of the Version column into base.VersionString from offset zero,
			// so that buffer must hold at least eight bytes.
			reader.GetBytes("Version", 0, base.VersionString, 0, 8);
			mActiveDirectoryAlias = reader.GetString("ActiveDirectoryAlias");
            mPriorityLicenceType = reader.GetInt32("PriorityLicenceType");
			mIsUser = reader.GetBoolean("IsUser");
            mDeptPath = reader.GetString("DepartmentPath");
			// Must follow SetID, since it copies base.ID.
			mOID = base.ID;

			// MarkOld flags the object as existing and clean, so the next save updates rather than
			// inserts.
			MarkOld();
		}

		#endregion

		#region Custom Updating

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			//set my StaticRoleID to the parent's ID
			this.ParentStaticRoleID = args.Parent.ID;
			//call base class update
			base.DoInsertUpdate(helper, args);
		}

		/// <summary>
		/// Overridden with nothing, so saving this object never cascades further.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			//no children to update
		}

		#endregion

		#region Façade logic

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{

            // The parent must be a StaticRole; its UserAccounts collection is searched by this
            // object's ID, and a null parent gives null.
            if (parentServerObject != null)
            {
                return (parentServerObject as StaticRole).UserAccounts.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
		}

		#endregion

		#region DataParameters

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			System.Collections.ArrayList pars = new System.Collections.ArrayList();
			// Only @PersonID and @StaticRoleID are sent for every update type, so names, password
			// hash and the other copied fields are never written through this object.
			pars.Add(ConnectionFactory.GetParameter("@PersonID", mMemberPersonID, -1));
			pars.Add(ConnectionFactory.GetParameter("@StaticRoleID", mParentStaticRoleID, -1));
			return (IDataParameter[])pars.ToArray(typeof(IDataParameter));
		}

		#endregion

		#region refetching

		protected override CriteriaBase NewCriteria()
		{
			// Criteria built from the current ID.
			return new Criteria(this.ID);
		}

		protected override void ReFetch()
		{
		}

		#endregion

		#endregion

		#region FriendlyName

		public override string FriendlyName
		{
			get
			{
				// The numeric ID as text, for example 15 becomes "15".
				return ID.ToString();
			}
		}

		#endregion

	}
}
