/*
 * Maps a supplier to the ySupplier table, with a stored path string of up to 2000 characters and a
 * collection of people linked through the PersonReferencesySupplier association.
 */
using DevExpress.Xpo;
using IxteLin.Core.XpoEntity;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("ySupplier")]
    public class Supplier : DocumentBaseObject
    {
        private string _fCalculatedPath;

        public Supplier(Session session) : base(session)
        {
        }

        [Size(2000)]
        public string CalculatedPath
        {
            get
            {
                return  _fCalculatedPath;
            }
            set
            {
                SetPropertyValue("CalculatedPath", ref _fCalculatedPath, value);
            }
        }

        /// <summary>
        /// Person declares the same association name on its side, which is how XPO fills this
        /// collection.
        /// </summary>
        [Association("PersonReferencesySupplier", typeof(Person))]
        public XPCollection<Person> People
        {
            get { return GetCollection<Person>("People"); }
        }
    }
}
