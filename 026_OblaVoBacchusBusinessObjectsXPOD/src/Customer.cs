/*
 * Maps a customer to the yCustomer table, with a display name and a stored path, and links it to
 * Person records through the PersonReferencesyCustomer association.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("yCustomer")]
    public class Customer : DocumentBaseObject
    {
        private string _name;
        [Size(200)]
        public string Name
        {
            get { return _name; }
            set { SetPropertyValue<string>("Name", ref _name, value); }
        }

        private string _fCalculatedPath;
        [Size(2000)]
        public string CalculatedPath
        {
            get { return _fCalculatedPath; }
            set { SetPropertyValue<string>("CalculatedPath", ref _fCalculatedPath, value); }
        }

        /// <summary>
        /// The association name must match the one on the Person side. XPO fills this collection on
        /// first access.
        /// </summary>
        [Association("PersonReferencesyCustomer", typeof(Person))]
        public XPCollection<Person> People
        {
            get { return GetCollection<Person>("People");}
        }

        public Customer(Session session)
            : base(session)
        {}
    }
}
