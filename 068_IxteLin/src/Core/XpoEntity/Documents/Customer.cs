/*
 * A customer stored in table yCustomer, with a stored path string of up to 2000 characters. People
 * holds the persons linked through the PersonReferencesyCustomer association, which must match the
 * name on the Person side.
 */
namespace IxteLin.Core.XpoEntity.Documents
{
    using DevExpress.Xpo;

    [Persistent("yCustomer")]
    public class Customer : DocumentBaseObject
    {
        private string _fCalculatedPath;

        public Customer(Session session) : base(session) { }

        [Size(2000)]
        public string CalculatedPath
        {
            get { return _fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value); }
        }

        [Association("PersonReferencesyCustomer", typeof(Person))]
        public XPCollection<Person> People
        {
            get { return GetCollection<Person>("People"); }
        }
    }
}
