using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// This is a .
	/// This object is read-only.
	/// </summary>
    [Serializable]
    public class ROUserAccount : BacchusReadOnlyBase
	{
		#region Business Properties

		private bool mIsDeleted = false;
        private bool mIsEmployee = false;
        private bool mIsRetired = false;
        private bool mIsApprover = false;
        private bool mIsTrainer = false;
        private bool mIsUser = false;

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
		private byte[] mVersion = new byte[0];
		private string mActiveDirectoryAlias = "";
		private int mPriorityLicenceType = -1;

		#endregion // Business Properties

		#region Properties

        /// <summary>
		/// No public constructor: use the factory methods.
		/// </summary>
		private ROUserAccount()
		{}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public int DepartmentID
		{
			get
			{
			    return mDepartmentID;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public int CustomerID
		{
			get
			{
			    return mCustomerID;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public int SupplierID
		{
			get
			{
			    return mSupplierID;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public int Type
		{
			get
			{
			    return mType;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public int CreatedByPersonID
		{
			get
			{
			    return mCreatedByPersonID;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string UserName
		{
			get
			{
			    return mUserName;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string PasswordHash
		{
			get
			{
			    return mPasswordHash;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string FirstName
		{
			get
			{
			    return mFirstName;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string MiddleName
		{
			get
			{
			    return mMiddleName;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string LastName
		{
			get
			{
			    return mLastName;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string JobTitle
		{
			get
			{
			    return mJobTitle;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string TelephoneNumber
		{
			get
			{
			    return mTelephoneNumber;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public bool IsDeleted
		{
			get
			{
			    return mIsDeleted;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string FullName
		{
			get
			{
			    return mFullName;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public byte[] Version
		{
			get
			{
			    return mVersion;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public string ActiveDirectoryAlias
		{
			get
			{
			    return mActiveDirectoryAlias;
			}
		}

		/// <summary>
		/// Read-only property.
		/// </summary>
		public int PriorityLicenceType
		{
			get
			{
			    return mPriorityLicenceType;
			}
		}

        /// <summary>
        /// Read-only property.
        /// </summary>
        public bool IsEmployee
        {
            get
            {
                return mIsEmployee;
            }
        }

        /// <summary>
        /// Read-only property.
        /// </summary>
        public bool IsRetired
        {
            get
            {
                return mIsRetired;
            }
        }

        /// <summary>
        /// Read-only property.
        /// </summary>
        public bool IsApprover
        {
            get
            {
                return mIsApprover;
            }
        }

        /// <summary>
        /// Read-only property.
        /// </summary>
        public bool IsTrainer
        {
            get
            {
                return mIsTrainer;
            }
        }

        /// <summary>
        /// Read-only property.
        /// </summary>
        public bool IsUser
        {
            get
            {
                return mIsUser;
            }
        }
		#endregion // Properties

		#region Equality

        /// <summary>
		/// Returns the persons object is a string.
		/// </summary>
		/// <returns>Returns a formatted string.</returns>
		public override string ToString()
        {
            // For example, ID 42 gives "Person/42".
            return "Person/" + mID.ToString();
        }

		/// <summary>
		/// Overriden. Works out if two objects are equal.
		/// </summary>
		/// <param name="obj">The person object to compare.</param>
		/// <returns>True if the person is the same.</returns>
		public override bool Equals(object obj)
		{
			// Anything that is null or not an ROUserAccount is unequal. Otherwise only the IDs are
			// compared, so two records with the same ID are equal even if their other fields
			// differ.
			if ((obj == null) || (obj as ROUserAccount == null)) return false;
			return base.ID.Equals((obj as ROUserAccount).ID);
		}

        /// <summary>
        /// Overriden. Works out if two objects are equal.
        /// </summary>
        /// <param name="itemA">The RO person object A to compare.</param>
        /// <param name="itemB">The RO person object B to compare.</param>
        /// <returns>True if the objects are equal.</returns>
        public static bool operator==(ROUserAccount itemA, ROUserAccount itemB)
        {
            // Object.Equals handles the case where either side is null before calling Equals, so
            // comparing against null does not throw.
            return Object.Equals(itemA, itemB);
        }

        /// <summary>
        /// Overridden. Works out if two objects are not equal.
        /// </summary>
        /// <param name="itemA">The RO person object A to compare.</param>
        /// <param name="itemB">The RO person object B to compare.</param>
        /// <returns>True if the objects are not equal.</returns>
        public static bool operator!=(ROUserAccount itemA, ROUserAccount itemB)
        {
            // Defined as the negation of ==, so both operators always agree.
            return !(itemA == itemB);
        }

		/// <summary>
		/// Returns an hashcode for the object.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash is built from the same string as ToString, which depends only on ID. This
			// keeps it consistent with Equals: equal IDs give equal hashes.
			return ("Person/" + mID.ToString()).GetHashCode();
		}

        /// <summary>
        /// Should never be called.
        /// </summary>
        public override void ApplyValues( BacchusReadOnlyBase roObject )
        {
        }
		#endregion // Equality

		#region Data Access

        /// <summary>
        /// Builds a record from the reader's current row. The caller advances the reader.
        /// </summary>
        internal static ROUserAccount GetROUserAccount(SafeDataReader reader, bool textBased)
		{
			ROUserAccount obj = new ROUserAccount();
		    obj.Fetch(reader, textBased);
			return obj;
		}

        /// <summary>
        /// Copies only the ID and name fields from the editable account. Every other field keeps
        /// its default: -1 for numbers, empty for strings, false for flags. A record built here
        /// therefore has fewer details than one fetched from the database.
        /// </summary>
        internal static ROUserAccount NewUserAccount( UserAccount account )
        {
            ROUserAccount item = new ROUserAccount();

            item.mID = account.ID;
            item.mFirstName = account.FirstName;
            item.mMiddleName = account.MiddleName;
            item.mLastName = account.LastName;
            item.mFullName = account.FullName;

            return item;
        }

		/// <summary>
		/// Loads an existing ROUserAccount object from a SafeDataReader.
		/// </summary>
		private void Fetch(SafeDataReader reader, bool textBased)
		{
		    // When true, columns are read by name. When false, they are read by position 0 to 22,
		    // so the select order must match the indexes below exactly.
		    if (textBased)
            {
			    mID = reader.GetInt32("ID");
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
			    // Copies into mVersion starting at offset 0. The array is sized to the field's
			    // length first, so the whole value is copied.
			    mVersion = new byte[reader.GetBytes("Version", 0, null, 0, 0)];
			    reader.GetBytes("Version", 0, mVersion, 0, mVersion.Length);
				mActiveDirectoryAlias = reader.GetString("ActiveDirectoryAlias");
				mPriorityLicenceType = reader.GetInt32("PriorityLicenceType");
                mIsEmployee = reader.GetBoolean("IsEmployee");
                mIsRetired = reader.GetBoolean("IsRetired");
                mIsApprover = reader.GetBoolean("IsApprover");
                mIsTrainer = reader.GetBoolean("IsTrainer");
                mIsUser = reader.GetBoolean("IsUser");
            }
            else
            {
			    // Positional reads: ID is column 0, and IsUser is column 22.
			    mID = reader.GetInt32(0);
				mDepartmentID = reader.GetInt32(1);
				mCustomerID = reader.GetInt32(2);
				mSupplierID = reader.GetInt32(3);
				mType = reader.GetInt32(4);
				mCreatedByPersonID = reader.GetInt32(5);
				mUserName = reader.GetString(6);
				mPasswordHash = reader.GetString(7);
				mFirstName = reader.GetString(8);
				mMiddleName = reader.GetString(9);
				mLastName = reader.GetString(10);
				mJobTitle = reader.GetString(11);
				mTelephoneNumber = reader.GetString(12);
 				mIsDeleted = reader.GetBoolean(13);
				mFullName = reader.GetString(14);
			    reader.GetBytes(15, 0, mVersion, 0, Int32.MaxValue);
				mActiveDirectoryAlias = reader.GetString(16);
				mPriorityLicenceType = reader.GetInt32(17);
                mIsEmployee = reader.GetBoolean(18);
                mIsRetired = reader.GetBoolean(19);
                mIsApprover = reader.GetBoolean(20);
                mIsTrainer = reader.GetBoolean(21);
                mIsUser = reader.GetBoolean(22);
            }

		}	
		#endregion // Data Access

		#region Criteria
		/// <summary>
		/// Nested class to encapsulate the fetch criteria.
		/// </summary>
		[Serializable]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// the Person ID property.
			/// </summary>
			public int ID = -1;

            /// <summary>
            /// The ID defaults to -1 until set here.
            /// </summary>
            public Criteria(int id)
                : base( typeof(ROUserAccount) )
			{
			    ID = id;
			}
		}
		#endregion // Criteria
	}
}
