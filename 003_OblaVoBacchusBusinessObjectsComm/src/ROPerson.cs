/*
 * Holds a read-only snapshot of a person: user flag and login name, the department, customer or
 * supplier they belong to with that link's path text, number, title, job title, archive flag,
 * primary email and an 8-byte row version. Instances come from three sources: a data-reader row
 * through GetROPerson and Fetch, an IROPerson through the public GetROPerson overload, or a
 * PersonBase through NewROPerson and the private constructor. Fetch reads ordinal columns in
 * exactly the order GetSelectProperties lists them, so the two must change together. An ID of -1
 * marks a missing department, customer or supplier link, and PersonType and
 * DepartmentOrganisationDescription are derived from those IDs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROPerson : ReferenceItem, ISupportEmployeeNumber
	{
        #region members
        private bool mIsUser;
        private string mUserName = string.Empty;
        /// <summary>
        /// -1 means no department link; mCustomerID and mSupplierID use the same convention, and
        /// the matching description then stays empty.
        /// </summary>
        private int mDepartmentID = -1;
        private string mDepartmentDescription = string.Empty;
        private int mCustomerID = -1;
        private string mCustomerDescription = string.Empty;
        private int mSupplierID = -1;
	    private string mSupplierDescription = string.Empty;
        private string mTitle = string.Empty;
        private string mNumber = string.Empty;
        private string mJobTitle = string.Empty;
        private bool mIsArchived;
        /// <summary>
        /// Unlike the other strings this starts as null rather than empty, until a loader sets it.
        /// </summary>
        private string mPrimaryEmail;

        /// <summary>
        /// Excluded from CSLA undo snapshots; always exactly 8 bytes, filled in place by Fetch
        /// through VersionString and read as a 64-bit number by Version.
        /// </summary>
        [NotUndoable]
        private byte[] mVersion = new byte[8];
        #endregion

        #region Constructor

        protected ROPerson()
			: base(false)
		{
		}

        private ROPerson(ROPerson fromItem)
            : base(fromItem)
        {
        }

        /// <summary>
        /// ApplyValues runs after the base constructor and copies the person fields only if the ID
        /// held at that point equals fromItem.ID.
        /// </summary>
        private ROPerson(PersonBase fromItem)
            : base(fromItem)
        {
            ApplyValues(fromItem);
        }

        #endregion

        #region Properties

        public bool IsUser
        {
            get { return mIsUser; }
        }

        public string UserName
        {
            get { return mUserName; }
        }

        public int DepartmentID
        {
            get { return mDepartmentID; }
        }

        public string DepartmentDescription
        {
            get { return mDepartmentDescription; }
        }

        public int CustomerID
        {
            get { return mCustomerID; }
        }

        public string CustomerDescription
        {
            get { return mCustomerDescription; }
        }

        public int SupplierID
        {
            get { return mSupplierID; }
        }

        public string Title
        {
            get { return mTitle; }
        }
        
        public string SupplierDescription
        {
            get { return mSupplierDescription; }
        }

        /// <summary>
        /// Picks the first link present in a fixed order: department, then customer, then supplier.
        /// Example: DepartmentID -1 and CustomerID 12 give the customer path; with all three at -1
        /// it returns the supplier description, which is empty unless a loader set it.
        /// </summary>
        public string DepartmentOrganisationDescription
        {
            get{
                if(mDepartmentID != -1)
                {
                    return mDepartmentDescription;
                }
                else if(mCustomerID != -1)
                {
                    return mCustomerDescription;
                }
                else
                {
                    return mSupplierDescription;
                }
            }
        }

        /// <summary>
        /// Checks customer before supplier and treats any ID of 0 or more as a link; with neither,
        /// the person counts as an employee. The department is not consulted, so a person with both
        /// a department and a customer is a Customer here while DepartmentOrganisationDescription
        /// shows the department.
        /// </summary>
        public PersonContactType PersonType
        {
            get
            {
                if (CustomerID > -1)
                {
                    return PersonContactType.Customer;
                }
                else if (SupplierID > -1)
                {
                    return PersonContactType.Supplier;
                }
                else
                {
                    return PersonContactType.Employee;
                }                
            }
        }

        public string Number
        {
            get { return mNumber; }
        }

        public string JobTitle
        {
            get { return mJobTitle; }
        }

        public bool IsArchived
        {
            get { return mIsArchived; }
        }

        public string PrimaryEmail
        {
            get { return mPrimaryEmail; }
        }
        #endregion

        #region VersionRow

		public virtual long Version
		{
			// Reinterprets the 8 version bytes as an Int64 in the machine's byte order, so the
			// result follows whatever Fetch last wrote into the array.
			get{return BitConverter.ToInt64(mVersion, 0); }
		}

		/// <summary>
		/// The getter hands out the live array, which is how Fetch's GetBytes call writes straight
		/// into it; the setter copies into that same array, so a value longer than 8 bytes throws
		/// and a shorter one leaves the remaining bytes as they were.
		/// </summary>
		protected byte[] VersionString
		{
			get{return mVersion;}
			set{value.CopyTo(mVersion, 0);}
		}
		#endregion

        /// <summary>
        /// Runs the base copy first, then, only when the source is an ROPerson, copies the user,
        /// link, archive and email fields; Number, Title, JobTitle and the version keep their
        /// current values. A source of any other type gets just the base copy.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            base.ApplyValues(roObject);

            ROPerson person = roObject as ROPerson;
            if (person != null)
            {
                this.mIsUser = person.IsUser;
                this.mUserName = person.UserName;
                this.mDepartmentID = person.DepartmentID;
                this.mDepartmentDescription = person.DepartmentDescription;
                this.mCustomerID = person.CustomerID;
                this.mCustomerDescription = person.CustomerDescription;
                this.mSupplierID = person.SupplierID;
                this.mSupplierDescription = person.SupplierDescription;
                this.mIsArchived = person.IsArchived;
                this.mPrimaryEmail = person.PrimaryEmail;
            }
        }

        /// <summary>
        /// Copies from an editable person only when the IDs match, otherwise does nothing. The
        /// source names differ: FullName fills mName, the Path properties fill the descriptions,
        /// IsPersonDeleted fills mIsArchived and PrimaryEmailAddress fills mPrimaryEmail.
        /// </summary>
        internal void ApplyValues(PersonBase person)
        {
            if (ID == person.ID)
            {
                this.mIsUser = person.IsUser;
                this.mName = person.FullName;
                this.mDepartmentID = person.DepartmentID;
                this.mDepartmentDescription = person.DepartmentPath;
                this.mCustomerID = person.CustomerID;
                this.mCustomerDescription = person.CustomerPath;
                this.mSupplierID = person.SupplierID;
                this.mSupplierDescription = person.SupplierPath;
                this.mIsArchived = person.IsPersonDeleted;
                this.mPrimaryEmail = person.PrimaryEmailAddress;
            }
        }

        #region CSLA

        /// <summary>
        /// Builds an instance from the reader's current row; textBased selects named or ordinal
        /// column access in Fetch.
        /// </summary>
        internal static ROPerson GetROPerson(SafeDataReader reader, bool textBased)
        {
            ROPerson person = new ROPerson();
            person.Fetch(reader, textBased);
            return person;
        }

        //Get an ROPerson stand alone from an IROPerson.
        public static ROPerson GetROPerson(IROPerson person)
        {
            // Each null Department, Customer or Supplier becomes ID -1 with an empty description,
            // the convention the derived properties test for.
            ROPerson roPerson = new ROPerson();
            roPerson.SetID(person.ID);
            roPerson.mName = person.Name;
            roPerson.mIsUser = person.IsUser;
            roPerson.mUserName = person.UserName;
            roPerson.mDepartmentID = person.Department != null ? person.Department.ID : -1;
            roPerson.mDepartmentDescription = person.Department != null ? person.Department.CalculatedPath : string.Empty;
            roPerson.mCustomerID = person.Customer != null ? person.Customer.ID : -1;
            roPerson.mCustomerDescription = person.Customer != null ? person.Customer.CalculatedPath : string.Empty;
            roPerson.mSupplierID = person.Supplier != null ? person.Supplier.ID : -1;
            roPerson.mSupplierDescription = person.Supplier != null ? person.Supplier.CalculatedPath : string.Empty;
            roPerson.mNumber = person.Number;
            roPerson.mTitle = person.Title;
            roPerson.mJobTitle = person.JobTitle;
            roPerson.mIsUser = person.IsUser;
            roPerson.mIsArchived = person.IsArchived;
            roPerson.mPrimaryEmail = person.PrimaryEmail;
            return roPerson;
        }

        /// <summary>
        /// The PersonBase constructor already runs ApplyValues; the assignments after it set the
        /// link fields again whatever that ID check decided, and add JobTitle plus Number, the
        /// latter only when the person implements ISupportEmployeeNumber. UserName and Title are
        /// not set here and stay empty.
        /// </summary>
        internal static ROPerson NewROPerson(PersonBase person)
        {
            ROPerson roPerson = new ROPerson(person);
            roPerson.mIsUser = person.IsUser;
            roPerson.mDepartmentID = person.DepartmentID;
            roPerson.mDepartmentDescription = person.DepartmentPath;
            roPerson.mCustomerID = person.CustomerID;
            roPerson.mCustomerDescription = person.CustomerPath;
            roPerson.mSupplierID = person.SupplierID;
            roPerson.mSupplierDescription = person.SupplierPath;
            if (person is ISupportEmployeeNumber)
            {
                roPerson.mNumber = (person as ISupportEmployeeNumber).Number;
            }
            roPerson.mJobTitle = person.JobTitle;
            roPerson.mIsArchived = person.IsPersonDeleted;
            roPerson.mPrimaryEmail = person.PrimaryEmailAddress;
            return roPerson;
        }

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// Defaults to -1 until the constructor assigns the requested ID.
            /// </summary>
            public int ID = -1;

            public Criteria(int id)
                : base(typeof(ROPerson))
            {
                ID = id;
            }
        }

        /// <summary>
        /// Lists 16 columns whose order is the ordinal layout Fetch reads when textBased is false:
        /// ID 0, name 1, user name 2, department ID and path 3–4, customer 5–6, supplier 7–8,
        /// number 9, title 10, job title 11, IsUser 12, version 13, deleted flag 14, email 15.
        /// Adding or moving a field here means moving the matching ordinal in Fetch.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection mFieldCollection = new FieldCollection();

            mFieldCollection.Add(new Field(new string[]{"Person.ID"}));
            mFieldCollection.Add(new Field(new string[] { "Person.FullName" }));
            mFieldCollection.Add(new Field(new string[] { "Person.UserName" }));
            mFieldCollection.Add(new Field(new string[] { "Person.DepartmentID" }));
            mFieldCollection.Add(new Field(new string[] { "Person.DepartmentID.CalculatedPath" }));
            mFieldCollection.Add(new Field(new string[] { "Person.CustomerID" }));
            mFieldCollection.Add(new Field(new string[] { "Person.CustomerID.CalculatedPath" }));
            mFieldCollection.Add(new Field(new string[] { "Person.SupplierID" }));
            mFieldCollection.Add(new Field(new string[] { "Person.SupplierID.CalculatedPath" }));
            mFieldCollection.Add(new Field(new string[] { "Person.Number" }));
            mFieldCollection.Add(new Field(new string[] { "Person.TitleID.Name" }));
            mFieldCollection.Add(new Field(new string[] { "Person.JobTitle" }));
            mFieldCollection.Add(new Field(new string[] { "Person.IsUser" }));
            mFieldCollection.Add(new Field(new string[] { "Person.Version" }));
            mFieldCollection.Add(new Field(new string[] { "Person.IsPersonDeleted" }));
            mFieldCollection.Add(new Field(new string[] {"Person.PrimaryEmailAddress"}));
            return mFieldCollection;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The named branch reads by column name and returns early; the code after it reads by
            // ordinal in GetSelectProperties order.
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("FullName");
                mUserName = reader.GetString("UserName");
                mDepartmentID = reader.GetInt32("DepartmentID");
                mDepartmentDescription = reader.GetString("DepartmentDescription");
                mCustomerID = reader.GetInt32("CustomerID");
                mCustomerDescription = reader.GetString("CustomerDescription");
                mSupplierID = reader.GetInt32("SupplierID");
                mSupplierDescription = reader.GetString("SupplierDescription");
                mNumber = reader.GetString("Number");
                mTitle = reader.GetString("Title");
                mJobTitle = reader.GetString("JobTitle");
                mIsUser = reader.GetBoolean("IsUser");
                // Copies exactly 8 bytes into the version array in place, through the
                // VersionString getter.
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
                mIsArchived = reader.GetBoolean("IsArchived");
                mPrimaryEmail = reader.GetString("PrimaryEMailAddress");
                return;
            }

            SetID(reader.GetInt32(0));
            mName = reader.GetString(1);
            mUserName = reader.GetString(2);
            mDepartmentID = reader.GetInt32(3);
            mDepartmentDescription = reader.GetString(4);
            mCustomerID = reader.GetInt32(5);
            mCustomerDescription = reader.GetString(6);
            mSupplierID = reader.GetInt32(7);
            mSupplierDescription = reader.GetString(8);
            mNumber = reader.GetString(9);
            mTitle = reader.GetString(10);
            mJobTitle = reader.GetString(11);
            mIsUser = reader.GetBoolean(12);
            // Same in-place 8-byte version copy as the named branch, from ordinal 13.
            reader.GetBytes(13, 0, this.VersionString, 0, 8);
            mIsArchived = reader.GetBoolean(14);
            mPrimaryEmail = reader.GetString(15);
        }
        #endregion
    }
}
