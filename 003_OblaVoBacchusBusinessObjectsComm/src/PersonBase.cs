/*
 * Holds a person's name, title, job, phone, email and academy fields, plus the department,
 * customer or supplier the person belongs to. It loads them from a data reader by column name or
 * by ordinal, and writes them back as database parameters for insert or modify. Each setter acts
 * only when the value changes, then reports it through MarkDirtyNotify. Department, customer and
 * supplier IDs exclude one another, with -1 meaning unset, and PersonType is worked out from them
 * to choose which organisation name and path to show. Validation runs in two stages:
 * CheckSimpleRules checks the fields in memory, and CheckDelayedRules asks the database whether
 * the name is unique.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common 
{
	using System;
	using GotDotNet.ApplicationBlocks.Data;
	using System.Data;
	using CSLA;
	using CSLA.Data;
	using System.Collections;
	using Bacchus.DataAccess;
	using OblaVo.Utilities;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes;

	/// <summary>
	/// Base class for Person.
	/// </summary>
	[Serializable()]
	public abstract class PersonBase : BacchusAuditableNonCacheableBase, IReferenceItem
	{
		#region Business Methods
		protected string mFirstName = string.Empty;
		protected string mMiddleName = string.Empty;
		protected string mLastName = string.Empty;
		protected string mFullName = string.Empty;
		protected string mJobTitle = string.Empty;
		protected string mTelephoneNumber = string.Empty;
		/// <summary>
		/// -1 marks no department; the same sentinel is used for customer, supplier, title, creator
		/// and academy IDs, and the rules and PersonType test against it.
		/// </summary>
		protected int mDepartmentID = -1;
		protected string mDepartmentPath = string.Empty;
		protected int mCustomerID = -1;
		protected string mCustomerPath = string.Empty;
		protected int mSupplierID = -1;
		protected string mSupplierPath = string.Empty;
		protected string mEmail1 = string.Empty;
		protected string mEmail2 = string.Empty;
		protected string mEmail3 = string.Empty;
		/// <summary>
		/// Selects which of Email1..Email3 PrimaryEmailAddress returns; 0 is Email1.
		/// </summary>
		protected int mDefaultEmailIndex = 0;
		protected int mTitleID = -1;
		protected string mTitleDescription = string.Empty;
		/// <summary>
		/// Starts true, so a new person counts as an employee until a customer or supplier is
		/// chosen or IsEmployee is set false.
		/// </summary>
		protected bool mIsEmployee = true;
		protected bool mIsUser;
		protected bool mIsPersonDeleted;
		protected int mCreatedByPersonID = -1;
		protected int mAcademyID = -1;
		/// <summary>
		/// Built with true, and Fetch passes EmptyIsMin back to the reader, so an empty database
		/// value keeps the same empty-date meaning after a reload.
		/// </summary>
		protected SmartDate mLastAcademySyncDate= new SmartDate(true);

		public int TitleID
		{
			set 
			{ 
				if (value != mTitleID)
				{
					// mTitleDescription is not refreshed here; it keeps the old text until the
					// next Fetch or CopyValuesTo.
					mTitleID = value; 
                    MarkDirtyNotify("TitleID", mTitleID);
				}
			}
			get {return mTitleID;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		[BusinessObjects.Attributes.SystemKeyField("TitleID")]
		public string TitleDescription
		{
			// Read-only; filled only by Fetch and CopyValuesTo.
			get {return mTitleDescription;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string FirstName
		{
			get
			{
				return mFirstName;
			}
			set
			{
				if (value!=mFirstName)
				{
					mFirstName = value;
					MarkDirtyNotify("FirstName", mFirstName);
				}
			}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string MiddleName
		{
			get
			{
				return mMiddleName;
			}
			set
			{
				if (value!=mMiddleName)
				{
					mMiddleName = value;
					MarkDirtyNotify("MiddleName", mMiddleName);
				}
			}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string LastName
		{
			get
			{
				return mLastName;
			}
			set
			{
				if (value!=mLastName)
				{
					mLastName = value;
					MarkDirtyNotify("LastName", mLastName);
				}
			}
		}

		public string FullName
		{
			get
			{
				return mFullName;
			}
			// Splits the text into parts and assigns them through the part setters, so only the
			// parts that actually change are reported; mFullName itself is stored without a
			// notification. For example, "Smith, John Paul" sets LastName Smith, FirstName John
			// and MiddleName Paul.
			set
			{
				string firstName, middleName, lastName;

				SplitName(value, out firstName, out middleName, out lastName);

				FirstName = firstName;
				MiddleName = middleName;
				LastName = lastName;

				mFullName = value;

			}
		}

		/// <summary>
		/// Splits on spaces and commas with empty entries removed. Any comma switches to
		/// surname-first order: "Smith, John Paul" gives last Smith, first John and middle Paul,
		/// with extra words joined into the middle name. Without a comma the first word is the
		/// forename and the last word the surname: "John Paul Smith" gives John / Paul / Smith,
		/// "John Smith" leaves middle empty, and "John" alone leaves middle and last empty. name
		/// must not be null, because Split is called on it.
		/// </summary>
		public static void SplitName(string name, out string firstName, out string middleName, out string lastName)
		{
			firstName = string.Empty;
			middleName = string.Empty;
			lastName = string.Empty;

			int ctr = -1;
			string chkString; 

			string[] names = name.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

			bool commaDelim = name.IndexOf(",") > -1;

			foreach(string nm in names)
			{
				chkString = nm.Trim();

				if (chkString.Length > 0)
				{
					ctr++;

					if (commaDelim)
					{
						if (ctr > -1)
						{
							switch (ctr)
							{
								case 0:
									lastName = chkString;
									break;
								case 1:
									firstName = chkString;
									break;
								default:
									middleName = (middleName + " " + chkString).Trim();
									break;
							}
						}
					}
					else
					{
						if (ctr == 0)
						{
							firstName = chkString;
						}
						else if (ctr == names.Length - 1) 
						{
							lastName = chkString;
						}
						else
						{
							middleName = (middleName + " " + chkString).Trim();
						}
					}

					
					
				}
			}
		}

		/// <summary>
		/// Builds the surname-first form that SplitName's comma branch reads back.
		/// ("Smith","John","Paul") gives "Smith, John Paul", and a surname alone gives "Smith, "
		/// with the separator left in. Arguments must not be null, since .Length is read on each.
		/// </summary>
		public static string CombineName(string surname, string foreName, string middleName)
		{
			System.Text.StringBuilder name = new System.Text.StringBuilder();

			if (surname.Length > 0) name.AppendFormat("{0}, ", surname);
			if (foreName.Length > 0) name.Append(foreName);
			if (middleName.Length > 0) name.AppendFormat(" {0}", middleName);

			return name.ToString();

		}

		public bool IsEmployee
		{
			// The other IDs are cleared through their setters, and each of those setters also
			// clears the remaining two IDs. Setting false therefore leaves all three at -1, and
			// the NoOrganisationOnContact rule stays broken until a customer or supplier is
			// chosen. MarkDirtyNotify runs even when the value is unchanged.
			set 
			{ 
				mIsEmployee = value;

				if (mIsEmployee) 
				{
					CustomerID = -1;
					SupplierID = -1;
				}
				else
				{
					DepartmentID = -1;
				}

				MarkDirtyNotify();
			}
			get {return mIsEmployee;}
		}

		public PersonContactType PersonType
		{
			get
			{
				// Derived only from the IDs and never from mIsEmployee, so a non-employee with no
				// customer or supplier still reports Employee. Customer is tested first, although
				// the setters keep at most one ID set at a time.
				if (CustomerID > -1) return PersonContactType.Customer;
				if (SupplierID > -1) return PersonContactType.Supplier;
				return PersonContactType.Employee;
			}

		}

		public int SupplierID
		{
			set 
			{ 
				if (value != mSupplierID)
				{
					// The other two IDs are cleared directly, with no notification, and the path
					// fields are left alone. SupplierPath and SupplierName keep their fetched text
					// until the next reload.
					mDepartmentID = - 1;
					mCustomerID = - 1;
					mSupplierID = value; 
                    MarkDirtyNotify("SupplierID", mSupplierID);
				}
			}
			get {return mSupplierID;}
		}

		public string SupplierName
		{
			// The name is the leaf of the stored path, so it follows SupplierPath rather than
			// SupplierID.
			get {return PathUtilities.GetPathLeaf(SupplierPath);}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		[BusinessObjects.Attributes.SystemKeyField("SupplierID")]
		public string SupplierPath
		{
			get {return mSupplierPath;}
		}

		public string CustomerName
		{
			get {return PathUtilities.GetPathLeaf(CustomerPath);}
		}

		public int CustomerID
		{
			set 
			{ 
				if (value != mCustomerID)
				{
					// Same exclusivity as SupplierID: supplier and department are reset without
					// notification, and CustomerPath is not refreshed.
					mSupplierID = -1;
					mDepartmentID = -1;
					mCustomerID = value; 
                    MarkDirtyNotify("CustomerID", mCustomerID);
				}
			}
			get {return mCustomerID;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		[BusinessObjects.Attributes.SystemKeyField("CustomerID")]
		public string CustomerPath
		{
			get {return mCustomerPath;}
		}

		public int DepartmentID
		{
			get 
			{
				return mDepartmentID;
			}
			set 
			{ 
				if (value != mDepartmentID)
				{
					// Same exclusivity as SupplierID: customer and supplier are reset without
					// notification, and DepartmentPath is not refreshed.
					mCustomerID = -1;
					mSupplierID = -1;
					mDepartmentID = value; 
                    MarkDirtyNotify("DepartmentID", mDepartmentID);
				}
			}
		}

		public string DepartmentName
		{
			get {return PathUtilities.GetPathLeaf(DepartmentPath);}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		[BusinessObjects.Attributes.SystemKeyField("DepartmentID")]
		public string DepartmentPath
		{
			get {return mDepartmentPath;}
			// Unlike the other setters, this one stores the value with no equality check and no
			// MarkDirtyNotify.
			set {mDepartmentPath = value;}
		}

		public string DepartmentOrganisationName
		{
			get 
			{
				switch (PersonType)
				{
					case PersonContactType.Customer:
						return CustomerName;
					case PersonContactType.Employee:
						return DepartmentName;
					case PersonContactType.Supplier:
						return SupplierName;
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// An explicit override for DepartmentOrganisationPath; "" means fall back to the path
		/// chosen by PersonType. Neither Fetch nor CopyValuesTo fills it.
		/// </summary>
		private string mDepartmentOrganisationPath = "";

		public string DepartmentOrganisationPath
		{
			get 
			{
				// Once set to anything non-empty, it wins whatever PersonType is; setting it back
				// to "" restores the derived path.
				if (mDepartmentOrganisationPath != "") return mDepartmentOrganisationPath;

				switch (PersonType)
				{
					case PersonContactType.Customer:
						return CustomerPath;
					case PersonContactType.Employee:
						return DepartmentPath;
					case PersonContactType.Supplier:
						return SupplierPath;
					default:
						return string.Empty;
				}
			}
			set
			{
				mDepartmentOrganisationPath = value;
			}
		}

		public string OrganisationPath
		{
			get 
			{
				// Employees have no organisation, so for them this returns empty, unlike
				// DepartmentOrganisationPath, which returns the department path.
				switch (PersonType)
				{
					case PersonContactType.Customer:
						return CustomerPath;
					case PersonContactType.Supplier:
						return SupplierPath;
					default:
						return string.Empty;
				}
			}
		}

		public string OrganisationName
		{
			get 
			{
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

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string JobTitle
		{
			set 
			{ 
				if (value!=mJobTitle)
				{
					mJobTitle = value; 
                    MarkDirtyNotify("JobTitle", mJobTitle);
				}
			}
			get {return mJobTitle;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string TelephoneNumber
		{
			set 
			{ 
				if (value!=mTelephoneNumber)
				{
					mTelephoneNumber = value; 
                    MarkDirtyNotify("TelephoneNumber", mTelephoneNumber);
				}
			}
			get {return mTelephoneNumber;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public virtual bool IsPersonDeleted
		{
			set 
			{ 
				if (value != mIsPersonDeleted)
				{
					mIsPersonDeleted = value; 
                    MarkDirtyNotify("IsPersonDeleted", mIsPersonDeleted);
				}
			}
			get {return mIsPersonDeleted;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public int CreatedByPersonID
		{
			get {return mCreatedByPersonID;}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public int DefaultEmailIndex 
		{ 
			get 
			{ 
				return mDefaultEmailIndex; 
			} 
			// No range check; values outside 0..2 are accepted and handled by PrimaryEmailAddress.
			set 
			{
				if (value != mDefaultEmailIndex)
				{
					mDefaultEmailIndex = value;
                    MarkDirtyNotify("DefaultEmailIndex", mDefaultEmailIndex);
				}
				
			}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string Email1 
		{ 
			get 
			{ 
				return mEmail1; 
			} 
			set 
			{
				if (value != mEmail1)
				{
					mEmail1 = value;
                    MarkDirtyNotify("Email1", mEmail1);
				}
				
			}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string Email2 
		{ 
			get 
			{ 
				return mEmail2; 
			} 
			set 
			{
				if (value != mEmail2)
				{
					mEmail2 = value;
                    MarkDirtyNotify("Email2", mEmail2);
				}
				
			}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string Email3 
		{ 
			get 
			{ 
				return mEmail3; 
			} 
			set 
			{
				if (value != mEmail3)
				{
					mEmail3 = value;
                    MarkDirtyNotify("Email3", mEmail3);
				}
				
			}
		}

		public string PrimaryEmailAddress
		{
			get 
			{ 
				// Any index outside 0..2, such as -1 or 5, falls back to Email1, as 0 does.
				switch (DefaultEmailIndex)
				{
					case 0:
						return Email1;
					case 1:
						return Email2;
					case 2:
						return Email3;
					default:
						return Email1;
				}
			} 
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public virtual bool IsUser
		{
			set 
			{ 
				if (value != mIsUser)
				{
					mIsUser = value; 
                    MarkDirtyNotify("IsUser", mIsUser);
				}
			}
			get {return mIsUser;}
		}	

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public string LastAcademySyncDate
		{
			// CommonTypes.DateFormat.ApplyFormat is run on the stored date each time, before its
			// Text is read.
			get {CommonTypes.DateFormat.ApplyFormat(mLastAcademySyncDate); return mLastAcademySyncDate.Text;}
			// Compared and stored as text; the SmartDate itself does the conversion when Text is
			// assigned.
			set {if (value != mLastAcademySyncDate.Text) {mLastAcademySyncDate.Text = value; MarkDirtyNotify("LastAcademySyncDate", mLastAcademySyncDate);}}
		}

		[BusinessObjects.Attributes.VisibilityAttribute(BusinessObjects.Attributes.VisibilityTargets.Client)]
		public int AcademyID
		{
			get {return mAcademyID;}
			set {if (value != mAcademyID) {mAcademyID = value; MarkDirtyNotify("AcademyID", mAcademyID);}}
		}

		#endregion

		#region Utility Methods

		/// <summary>
		/// Runs the CheckPersonNameUnique procedure with this ID and the name parts, and treats a
		/// scalar of 0 as unique. A middle name that is blank after trimming is sent as null. The
		/// result is cast straight to int, so a null or non-integer scalar throws.
		/// </summary>
		private bool IsNameUnique()
		{
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();

				try
				{
					int result;

					AdoHelper adoHelper = AdoHelper.CreateHelper(this.Provider);

					result = (int) adoHelper.ExecuteScalar(conn, "CheckPersonNameUnique", 
						this.ID, this.mFirstName, mMiddleName.Trim().Length > 0 ? this.mMiddleName : null, this.mLastName);

					return (result == 0);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		#endregion

		#region Data Access

		/// <summary>
		/// AfterFetch runs once the fields are filled, and child collections load only when
		/// mCanView is set.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				FetchViaColumnNames(reader);
			}
			else
			{
				FetchViaIndex(reader);
			}
			this.AfterFetch();

			// get child collections
			if (mCanView) FetchChildren(textBased);
		}

		/// <summary>
		/// mIsEmployee is not read from the row. It is true exactly when both the supplier and
		/// customer IDs are -1. The database column IsDeleted feeds mIsPersonDeleted.
		/// </summary>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
			
			SetID(reader.GetInt32("ID"));

			mDepartmentID = reader.GetInt32("DepartmentID");
			mDepartmentPath = reader.GetString("DepartmentPath");

			mCustomerID = reader.GetInt32("CustomerID");
			mCustomerPath = reader.GetString("CustomerPath");

			mSupplierID = reader.GetInt32("SupplierID");
			mSupplierPath = reader.GetString("SupplierPath");

			mIsEmployee = mSupplierID == -1 && mCustomerID == -1;


			mFirstName = reader.GetString("FirstName");
			mMiddleName = reader.GetString("MiddleName");
			mLastName = reader.GetString("LastName");
			mFullName = reader.GetString("FullName");
			mJobTitle = reader.GetString("JobTitle");
			mTelephoneNumber = reader.GetString("TelephoneNumber");

			mTitleID = reader.GetInt32("TitleID");
			mTitleDescription = reader.GetString("TitleDescription");

			mEmail1 = reader.GetString("Email1");
			mEmail2 = reader.GetString("Email2");
			mEmail3 = reader.GetString("Email3");
			mDefaultEmailIndex = reader.GetInt32("DefaultEmailIndex");

			mIsPersonDeleted = reader.GetBoolean("IsDeleted");
			mIsUser = reader.GetBoolean("IsUser");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			
			reader.GetBytes("Version", 0, VersionString, 0, 8);

			mLastAcademySyncDate = reader.GetSmartDate("LastAcademySyncDate", mLastAcademySyncDate.EmptyIsMin);
			mAcademyID = reader.GetInt32("AcademyID");

		}

		/// <summary>
		/// The ordinals 0..24 follow the order of the fields added in GetPropertiesForType, where
		/// 2, 13 and 15 are the CalculatedPath columns and 17 is TitleID.Name. Adding, removing or
		/// reordering a field there shifts every ordinal after it here.
		/// </summary>
		protected virtual void FetchViaIndex(SafeDataReader reader)
		{
			
			SetID(reader.GetInt32(0));

			mDepartmentID = reader.GetInt32(1);
			mDepartmentPath = reader.GetString(2);

			mFirstName = reader.GetString(3);
			mMiddleName = reader.GetString(4);
			mLastName = reader.GetString(5);
			mFullName = reader.GetString(6);
			mJobTitle = reader.GetString(7);
			mTelephoneNumber = reader.GetString(8);
			mIsPersonDeleted = reader.GetBoolean(9);
			mIsUser = reader.GetBoolean(10);
			mCreatedByPersonID = reader.GetInt32(11);

			mCustomerID = reader.GetInt32(12);
			mCustomerPath = reader.GetString(13);

			mSupplierID = reader.GetInt32(14);
			mSupplierPath = reader.GetString(15);

			mIsEmployee = mSupplierID == -1 && mCustomerID == -1;

			mTitleID = reader.GetInt32(16);
			mTitleDescription = reader.GetString(17);

			mEmail1 = reader.GetString(18);
			mEmail2 = reader.GetString(19);
			mEmail3 = reader.GetString(20);
			mDefaultEmailIndex = reader.GetInt32(21);

			reader.GetBytes(22, 0, VersionString, 0, 8);


			mLastAcademySyncDate = reader.GetSmartDate(23, mLastAcademySyncDate.EmptyIsMin);
			mAcademyID = reader.GetInt32(24);
		}

		/// <summary>
		/// Empty here; it is virtual, so a subclass can load child collections. Fetch calls it only
		/// when mCanView is set.
		/// </summary>
		protected virtual void FetchChildren(bool loadChildren)
		{
		}

		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			return PersonBase.GetPropertiesForType("Person");
		}

		/// <summary>
		/// typeName prefixes each field, so a subtype can reuse the same list; "Person" matches
		/// DBAlias. The list holds 25 fields, one for each FetchViaIndex ordinal.
		/// </summary>
		protected static OblaVo.QueryBuilder.FieldCollection GetPropertiesForType(string typeName)
		{

			OblaVo.QueryBuilder.FieldCollection fields = new OblaVo.QueryBuilder.FieldCollection(); 

			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".ID"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".DepartmentID"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".DepartmentID.CalculatedPath"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".FirstName"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".MiddleName"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".LastName"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".FullName"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".JobTitle"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".TelephoneNumber"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".IsPersonDeleted"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".IsUser"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".CreatedByPersonID"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".CustomerID"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".CustomerID.CalculatedPath"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".SupplierID"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".SupplierID.CalculatedPath"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".TitleID"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".TitleID.Name"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".Email1"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".Email2"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".Email3"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".DefaultEmailIndex"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".Version"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".LastAcademySyncDate"));
			fields.Add(new OblaVo.QueryBuilder.Field(typeName + ".AcademyID"));
		
			return fields;

		}


		/// <summary>
		/// Copies from dbObj into this instance and does nothing when dbObj is not a PersonBase.
		/// ID, the version bytes and mDepartmentOrganisationPath are not copied. IsPersonDeleted
		/// and IsUser are read through virtual properties, so a subclass override decides what is
		/// copied for them.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{	
			PersonBase dbPerson = dbObj as PersonBase;

			if (dbPerson != null)
			{
				mTitleID = dbPerson.mTitleID; 
				mTitleDescription = dbPerson.TitleDescription;

				mDepartmentID = dbPerson.DepartmentID;
				mDepartmentPath = dbPerson.DepartmentPath;

				mFirstName = dbPerson.FirstName;
				mMiddleName = dbPerson.MiddleName;
				mLastName = dbPerson.LastName;
				mFullName = dbPerson.FullName;
				mJobTitle = dbPerson.JobTitle;
				mTelephoneNumber = dbPerson.TelephoneNumber;
				mIsPersonDeleted = dbPerson.IsPersonDeleted;
				mIsUser = dbPerson.IsUser;

				mCustomerID = dbPerson.mCustomerID;
				mCustomerPath = dbPerson.mCustomerPath;

				mSupplierID = dbPerson.mSupplierID;
				mSupplierPath = dbPerson.mSupplierPath;

				mIsEmployee = dbPerson.IsEmployee;


				mEmail1 = dbPerson.mEmail1;
				mEmail2 = dbPerson.mEmail2;
				mEmail3 = dbPerson.mEmail3;
				mDefaultEmailIndex = dbPerson.DefaultEmailIndex;
				mCreatedByPersonID = dbPerson.mCreatedByPersonID;
				// The SmartDate is assigned as a whole rather than set through its Text.
				mLastAcademySyncDate = dbPerson.mLastAcademySyncDate;
				mAcademyID = dbPerson.AcademyID;

			}

		}
	
		#endregion

		#region Overrides

		protected override string DBAlias
		{
			get {return "Person";}
			
		}

		public override string FriendlyName
		{
			// Tracks mFullName, which changes only through the FullName setter, Fetch or
			// CopyValuesTo; editing FirstName alone leaves this text as it was.
			get {return this.mFullName;}
		}

		protected override void ReFetch()
		{
			Fetch(ID);
		}
	
	   
		protected override void CheckDelayedRules()
		{
			// Needs a database round trip on every call. The rule is broken when another record
			// has the same forename, middle name and surname.
			BrokenRules.Assert("NameNotUnique", "Combination of Forename, Middle Name and Surname is not unique in system", "Person", !IsNameUnique());
			base.CheckDelayedRules ();
		}

		protected override void CheckSimpleRules()
		{
			// call MandatoryCheck for all reqd string properties.
			MandatoryCheck(this.mFirstName, "FirstName");
			// The 200-character limit is applied the same way to first, middle and last name, job
			// title and telephone number; middle name, job title and telephone have no mandatory
			// check.
			CheckStringLength(this.mFirstName, 200, "FirstName");
			
			CheckStringLength(this.mMiddleName, 200, "MiddleName");

			MandatoryCheck(this.mLastName, "LastName");
			CheckStringLength(this.mLastName, 200, "LastName");

			CheckStringLength(this.mJobTitle, 200, "JobTitle");
			CheckStringLength(this.mTelephoneNumber, 200, "TelephoneNumber");

			// Broken only for a non-employee with neither a customer nor a supplier, the state
			// left after setting IsEmployee to false.
			BrokenRules.Assert("NoOrganisationOnContact", 
				BOCommonStrings.GetResourceString("SNoOrganisationSpecified"), "OrganisationName", 
				!this.IsEmployee && mCustomerID == -1  && mSupplierID == -1);

			BrokenRules.Assert("Email 1", "Email 1 is invalid.", "Email1", !this.EmailIsValid(Email1));
			BrokenRules.Assert("Email 2", "Email 2 is invalid.", "Email2", !this.EmailIsValid(Email2));
			BrokenRules.Assert("Email 3", "Email 3 is invalid.", "Email3", !this.EmailIsValid(Email3));

			base.CheckSimpleRules();
		}

		private bool EmailIsValid(string emailAddress)
		{
			// Null or empty counts as valid, so blank addresses pass. Otherwise only the first '@'
			// is checked, and it must not be the first or last character: "a@b" passes, while
			// "@b", "ab@" and "ab" fail.
			if (!string.IsNullOrEmpty(emailAddress))
			{
				int atPos = emailAddress.IndexOf("@");
				bool valid = atPos != -1;
				bool startAt = atPos == 0;
				bool endAt = atPos == emailAddress.Length-1;

				return valid && !(startAt || endAt);
				
			}
			return true;
		}


		protected override void AssignServerDefaults()
		{
		
			// Fills in the creator only while it is still -1, so a value from Fetch or an earlier
			// call is kept.
			if (this.mCreatedByPersonID == -1) this.mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
		
		}
		#endregion

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters, which do not depend on any of the person fields
            // below.
            if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);
            
            ArrayList parms = new ArrayList();

            // @ID is sent only for Modify, and @CreatedByPersonID only for Insert, so the creator
            // is written once and never updated.
            if (updateType == BusinessBaseUpdateType.Modify) parms.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1));

            parms.Add(ConnectionFactory.GetParameter("@DepartmentID", this.mDepartmentID, -1));
            parms.Add(ConnectionFactory.GetParameter("@CustomerID", this.mCustomerID, -1));
            parms.Add(ConnectionFactory.GetParameter("@SupplierID", this.mSupplierID, -1));
            // String fields are trimmed as they are sent, but the in-memory values keep their
            // spaces.
            parms.Add(ConnectionFactory.GetParameter("@FirstName", this.mFirstName.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@MiddleName", this.mMiddleName.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@LastName", this.mLastName.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@JobTitle", this.mJobTitle.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@TelephoneNumber", this.mTelephoneNumber.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@IsDeleted", this.mIsPersonDeleted, null));
            parms.Add(ConnectionFactory.GetParameter("@IsUser", this.mIsUser, null));
            parms.Add(ConnectionFactory.GetParameter("@TitleID", this.mTitleID, -1));
            parms.Add(ConnectionFactory.GetParameter("@EMail1", this.mEmail1.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@EMail2", this.mEmail2.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@EMail3", this.mEmail3.Trim(), string.Empty));
            parms.Add(ConnectionFactory.GetParameter("@DefaultEmailIndex", this.mDefaultEmailIndex, string.Empty));
            // Sent as a separate value, taken from Email1..Email3 using DefaultEmailIndex.
            parms.Add(ConnectionFactory.GetParameter("@PrimaryEMailAddress", this.PrimaryEmailAddress.Trim(), null));
            parms.Add(ConnectionFactory.GetParameter("@LastAcademySyncDate", mLastAcademySyncDate.DBValue, null));
            parms.Add(ConnectionFactory.GetParameter("@AcademyID", mAcademyID, -1));
            if (updateType == BusinessBaseUpdateType.Insert) parms.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", this.mCreatedByPersonID, -1));

            return (IDataParameter[])parms.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Computed once when the type initialises; 25 with the current field list.
        /// </summary>
        protected static int SelectPropertiesCount = PersonBase.GetSelectProperties().Count;


        public string Name
        {
            get { return FullName; }
        }

        public bool IsHierarchical
        {
            get { return false; }
        }

        public bool HasChildren
        {
            get { return false; }
        }

        public void ApplyValues(IReferenceItem fromItem)
        {
            // Always throws, so IReferenceItem values can never be applied onto a person.
            throw new NotSupportedException();
        }
    }
}
