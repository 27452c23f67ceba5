/*
 * Models a person with a full name, a user name, an archive flag and optional links to a
 * department, customer and supplier, each stored in its own ID column. Each Description property
 * is a persistent alias that reads CalculatedPath through its link and yields null when the link
 * is empty. PersonGroups returns the person's group links from the association, or, when
 * IsClientSide is set, from a collection built by query and then cached.
 */
using System.Linq;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    public class Person : DocumentBaseObject
    {
        private string _fFullName;
        private Department _fDepartment;
        private Customer _fCustomer;
        private Supplier _fSupplier;
        private string _fUserName;
        private bool _fIsArchived;
        /// <summary>
        /// Cache for PersonGroupsClientSide; it stays null until that getter first runs.
        /// </summary>
        private XPCollection<PersonGroup> mPersonGroupsClientSide;

        public Person(Session session) : base(session) { }

        [Size(610)]
        public string FullName
        {
            get { return _fFullName; }

            set { SetPropertyValue("FullName", ref _fFullName, value); }
        }

        [Size(200)]
        public string UserName
        {
            get { return _fUserName; }

            set { SetPropertyValue("UserName", ref _fUserName, value); }
        }



        /// <summary>
        /// ExplicitLoading(2) has XPO fetch the referenced department along with the person, up to
        /// two levels deep.
        /// </summary>
        [Association("PersonReferencesyDepartment")]
        [ExplicitLoading(2), Persistent("DepartmentID")]
        public Department Department
        {
            get { return _fDepartment; }
            set { SetPropertyValue("Department", ref _fDepartment, value); }
        }

        /// <summary>
        /// Get the path for the department the user belongs to.
        /// </summary>

        [PersistentAlias("Iif(Department is null, null, Department.CalculatedPath)"), ReportBrowsable(false)]
        public string DepartmentDescription
        {
            // Because the value is a PersistentAlias, criteria can filter on DepartmentDescription
            // and have it evaluated in the database.
            get { return (string)EvaluateAlias("DepartmentDescription"); }
        }

        [Association("PersonReferencesyCustomer")]
        [ExplicitLoading(2), Persistent("CustomerID"), ReportBrowsable(false)]
        public Customer Customer
        {
            get { return _fCustomer; }
            set { SetPropertyValue("Customer", ref _fCustomer, value); }
        }

        /// <summary>
        /// Get the description for the customer the user belongs to.
        /// </summary>
        [PersistentAlias("Iif(Customer is null, null, Customer.CalculatedPath)"), ReportBrowsable(false)]
        public string CustomerDescription
        {
            get { return (string)EvaluateAlias("CustomerDescription"); }
        }

        [Association("PersonReferencesySupplier")]
        [ExplicitLoading(2), Persistent("SupplierID"), ReportBrowsable(false)]
        public Supplier Supplier
        {
            get { return _fSupplier; }
            set { SetPropertyValue("Supplier", ref _fSupplier, value); }
        }

        /// <summary>
        /// Get the description for the supplier the user belongs to.
        /// </summary>
        [PersistentAlias("Iif(Supplier is null, null, Supplier.CalculatedPath)"), ReportBrowsable(false)]
        public string SupplierDescription
        {
            get { return (string)EvaluateAlias("SupplierDescription"); }
        }

        /// <summary>
        /// The value is stored in the IsDeleted column, so raw SQL must use that name.
        /// </summary>
        [Persistent("IsDeleted")]
        public bool IsArchived
        {
            get { return _fIsArchived; }
            set
            {
                SetPropertyValue("IsArchived", ref _fIsArchived, value);
            }
        }

        [Association("PersonGroups", typeof(PersonGroup)), ReportBrowsable(false)]
        public XPCollection<PersonGroup> PersonGroups
        {
            get
            {
                return IsClientSide ? PersonGroupsClientSide : GetCollection<PersonGroup>("PersonGroups");
            }
        }

        [NonPersistent]
        XPCollection<PersonGroup> PersonGroupsClientSide
        {
            get
            {
                // After the first call the cached collection is always returned, so links added or
                // removed later are not seen here.
                if (mPersonGroupsClientSide != null)
                    return mPersonGroupsClientSide;
                // Joins Group to the link table on Group.ID and keeps the groups linked to this
                // person. For example, links (P1,G3), (P1,G7) and (P2,G3) give G3 and G7 for P1.
                var source = (from agroup in new XPQuery<Group>(Session)
                              join keys in new XPQuery<PersonGroup>(Session) on agroup.ID equals keys.Group.ID
                              where keys.Person.ID == this.ID
                              select agroup).ToList();
                // Wraps each group in a new PersonGroup whose key pairs it with this person,
                // rather than loading the stored link rows.
                var collection = source.Select(group => new PersonGroup(Session) { Key = new PersonGroupKey { Group = group, Person = this } }).ToList();
                // Passing false turns off loading, so the collection starts empty and holds only
                // what is added next.
                mPersonGroupsClientSide = new XPCollection<PersonGroup>(Session, false);
                if (collection.Any())
                    mPersonGroupsClientSide.AddRange(collection);
                return mPersonGroupsClientSide;
            }
        }
    }
}
