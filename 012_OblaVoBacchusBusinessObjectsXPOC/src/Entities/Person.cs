/*
 * Maps a person to an XPO persistent object and also exposes it read-only through IROPerson. Name
 * parts, e-mail addresses, login details and licence data are stored through SetPropertyValue
 * setters. Department, Customer, Supplier and Title are references saved as ID columns. Name and
 * LicenceType are computed from PersistentAlias expressions with EvaluateAlias, so they have no
 * setter. The explicit IROPerson members map the interface onto these properties, and turn a null
 * Title into an empty string.
 */
using DevExpress.Xpo;
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public class Person : Xpo.Common.BaseObject, IROPerson
    {
        private Supplier _Supplier;
        private Customer _Customer;
        private Title _Title;
        private string _Number;
        private string _PrimaryEMailAddress;
        private string _UserName;
        private bool _IsUser;
        private string _fFullName;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private string _EMail1;
        private string _EMail2;
        private string _EMail3;
        private int _DefaultEmailIndex;
        private bool _fIsArchived;
        private string _JobTitle;
        private string _ActiveDirectoryAlias;
        private string _UserPrincipleName;
        private int _PriorityLicenceType;
        private bool _UseExpiry;
        private DateTime _PasswordExpires;
        private Department _fDepartment;

        public Person(Session session) : base(session) { }


        /// <summary>
        /// Saved in the DepartmentID column. ExplicitLoading marks the referenced department to be
        /// loaded together with the person.
        /// </summary>
        [ExplicitLoading]
        [Persistent("DepartmentID")]
        public Department Department
        {
            get { return _fDepartment; }
            set { base.SetPropertyValue("Department", ref _fDepartment, value); }
        }

        /// <summary>
        /// Stored as a plain int in the PriorityLicenceType column. The LicenceType expression
        /// below maps its values to text.
        /// </summary>
        [ExplicitLoading]
        [Persistent("PriorityLicenceType")]
        public int PriorityLicenceType
        {
            get { return _PriorityLicenceType; }
            set { base.SetPropertyValue("PriorityLicenceType", ref _PriorityLicenceType, value); }
        }


        /// <summary>
        /// Each name part is capped at 200 characters. FullName is a separate stored field, and
        /// nothing in this class builds it from these parts.
        /// </summary>
        [Size(200)]
        public string FirstName
        {
            get { return _firstName; }
            set { SetPropertyValue<string>("FirstName", ref _firstName, value); }
        }

        [Size(200)]
        public string MiddleName
        {
            get { return _middleName; }
            set { SetPropertyValue<string>("MiddleName", ref _middleName, value); }
        }

        [Size(200)]
        public string LastName
        {
            get { return _lastName; }
            set { SetPropertyValue<string>("LastName", ref _lastName, value); }
        }


        /// <summary>
        /// Customer and Supplier are optional links saved as CustomerID and SupplierID. A null
        /// leaves the column empty, and IROPerson hands them out as ICustomer and ISupplier.
        /// </summary>
        [ExplicitLoading]
        [Persistent("CustomerID")]
        public Customer Customer
        {
            get { return _Customer; }
            set
            {
                base.SetPropertyValue("Customer", ref _Customer, value);
            }
        }

        [ExplicitLoading]
        [Persistent("SupplierID")]
        public Supplier Supplier
        {
            get { return _Supplier; }
            set
            {
                base.SetPropertyValue("Supplier", ref _Supplier, value);
            }
        }

        /// <summary>
        /// Saved as TitleID, with no ExplicitLoading hint, unlike Department, Customer and
        /// Supplier. IROPerson.Title reads only its Name.
        /// </summary>
        [Persistent("TitleID")]
        public Title Title
        {
            get { return _Title; }
            set { SetPropertyValue<Title>("Title", ref _Title, value); }
        }

        [Size(610)]
        public string FullName
        {
            get { return _fFullName; }
            set { base.SetPropertyValue("FullName", ref _fFullName, value); }
        }

        /// <summary>
        /// Read-only alias of FullName computed through EvaluateAlias. XPO criteria can filter on
        /// Name as they would on FullName.
        /// </summary>
        [PersistentAlias("FullName")]
        public string Name
        {
            get { return (string)(EvaluateAlias("Name")); }
        }

        public string UserName
        {
            get { return _UserName; }
            set { SetPropertyValue<string>("UserName", ref _UserName, value); }
        }

        public string JobTitle
        {
            get { return _JobTitle; }
            set { SetPropertyValue<string>("JobTitle", ref _JobTitle, value); }
        }

        public string EMail1
        {
            get { return _EMail1; }
            set { SetPropertyValue<string>("EMail1", ref _EMail1, value); }
        }

        public string EMail2
        {
            get { return _EMail2; }
            set { SetPropertyValue<string>("EMail2", ref _EMail2, value); }
        }

        public string EMail3
        {
            get { return _EMail3; }
            set { SetPropertyValue<string>("EMail3", ref _EMail3, value); }
        }

        public string PrimaryEMailAddress
        {
            get { return _PrimaryEMailAddress; }
            set { SetPropertyValue<string>("PrimaryEMailAddress", ref _PrimaryEMailAddress, value); }
        }

        public string Number
        {
            get { return _Number; }
            set { SetPropertyValue<string>("Number", ref _Number, value); }
        }

        public string UserPrincipleName
        {
            get { return _UserPrincipleName; }
            set { SetPropertyValue<string>("UserPrincipalName", ref _UserPrincipleName, value); }
        }

        public bool IsUser
        {
            get { return _IsUser; }
            set { SetPropertyValue<Boolean>("IsUser", ref _IsUser, value); }
        }

        public bool UseExpiry
        {
            get { return _UseExpiry; }
            set { SetPropertyValue<bool>("UseExpiry", ref _UseExpiry, value); }
        }

        public DateTime PasswordExpires
        {
            get { return _PasswordExpires; }
            set { SetPropertyValue("_PasswordExpires", ref _PasswordExpires, value); }
        }

        /// <summary>
        /// Stored int; nothing in this class ties it to EMail1 to EMail3 or to PrimaryEMailAddress.
        /// </summary>
        public int DefaultEmailIndex
        {
            get { return _DefaultEmailIndex; }
            set { SetPropertyValue("DefaultEmailIndex", ref _DefaultEmailIndex, value); }
        }


        /// <summary>
        /// The column is IsDeleted while the property is IsArchived. Object code and criteria use
        /// IsArchived, but SQL against the table sees IsDeleted.
        /// </summary>
        [Persistent("IsDeleted")]
        public bool IsArchived
        {
            get { return _fIsArchived; }
            set { SetPropertyValue<Boolean>("IsArchived", ref _fIsArchived, value); }
        }

        /// <summary>
        /// Possible values "Primary", "Secondary", and "".
        /// </summary>
        [PersistentAlias("Iif(_PriorityLicenceType == 0, 'Primary', Iif(_PriorityLicenceType > 1, 'Secondary', ''))")]
        public String LicenceType
        {
            // Evaluates the alias expression. With 0 it gives Primary, with 2 or 5 it gives
            // Secondary, and 1 or any negative number fails both tests and gives the empty string.
            get { return (String)(EvaluateAlias("LicenceType")); }
        }

        public string ActiveDirectoryAlias
        {
            get { return _ActiveDirectoryAlias; }
            set { SetPropertyValue<string>("ActiveDirectoryAlias", ref _ActiveDirectoryAlias, value); }
        }

        /// <summary>
        /// Collection end of the PersonStaticRoleReferencesPerson association. XPO fills it with
        /// the PersonStaticRole objects whose reference on that association points to this person.
        /// </summary>
        [Association("PersonStaticRoleReferencesPerson")]
        public XPCollection<PersonStaticRole> PersonStaticRoles
        {
            get { return GetCollection<PersonStaticRole>("PersonStaticRoles"); }
        }

        /// <summary>
        /// The IROPerson members are explicit, so they are reached only through an IROPerson
        /// reference. Each one forwards to a class property, and ID comes from the base object.
        /// </summary>
        int IROPerson.ID
        {
            get { return this.ID; }
        }

        bool IROPerson.IsUser
        {
            get { return this.IsUser; }
        }

        /// <summary>
        /// Gives an empty string rather than null when no Title is set.
        /// </summary>
        string IROPerson.Title
        {
            get { return (this.Title == null ? string.Empty : this.Title.Name); }
        }

        string IROPerson.Number
        {
            get { return this.Number; }
        }

        /// <summary>
        /// Reads the stored FullName directly instead of going through the Name alias expression.
        /// </summary>
        string IROPerson.Name
        {
            get { return this.FullName; }
        }

        string IROPerson.JobTitle
        {
            get { return this.JobTitle; }
        }

        bool IROPerson.IsArchived
        {
            get { return this.IsArchived; }
        }

        /// <summary>
        /// The interface's PrimaryEmail is backed by PrimaryEMailAddress.
        /// </summary>
        string IROPerson.PrimaryEmail
        {
            get { return this.PrimaryEMailAddress; }
        }

        string IROPerson.UserName
        {
            get { return this.UserName; }
        }

        /// <summary>
        /// Returns the Department entity itself as IDepartment; a null reference stays null.
        /// </summary>
        IDepartment IROPerson.Department
        {
            get { return this.Department; }
        }

        /// <summary>
        /// Customer and Supplier are likewise returned as their interfaces, and null passes through
        /// unchanged.
        /// </summary>
        ICustomer IROPerson.Customer
        {
            get { return this.Customer; }
        }

        ISupplier IROPerson.Supplier
        {
            get { return this.Supplier; }
        }
    }
}
