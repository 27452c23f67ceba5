/*
 * Maps a supplier to the ySupplier table, with a display name and a stored path, and links it to
 * Person records through the PersonReferencesySupplier association.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("ySupplier")]
    public class Supplier : DocumentBaseObject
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
        /// ReportBrowsable(false) hides People from the report designer's field list. The
        /// collection is loaded from the database on first access.
        /// </summary>
        [Association("PersonReferencesySupplier", typeof(Person)), ReportBrowsable(false)]
        public XPCollection<Person> People
        {
            get { return GetCollection<Person>("People"); }
        }

        public Supplier(Session session)
            : base(session)
        {}
    }
}
