/*
 * Persistent category tree in table ySupplierCategory: each node has a name, a stored path string
 * and a parent, and Parent and Children are the two ends of the SupplierCategoryParentChild
 * association stored through column ParentID.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Supplier
{
    [PersistentAttribute("ySupplierCategory")]
    public class SupplierCategory : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region member variables
        private string mName;
        private string fCalculatedPath;

        /// <summary>
        /// This field holds the parent category object, not an id; the Parent property maps it to
        /// the ParentID column.
        /// </summary>
        private SupplierCategory mParentID;
        #endregion

        public SupplierCategory(Session session)
            : base(session)
        {
        }

        #region properties

        [Size(200)]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue("Name", ref mName, value); }
        }

        /// <summary>
        /// Kept as given, up to 2000 characters; not rebuilt here when Name or Parent changes.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref fCalculatedPath, value); }
        }

        [Association("SupplierCategoryParentChild"), PersistentAttribute("ParentID")]
        public SupplierCategory Parent
        {
            get { return mParentID; }
            set { SetPropertyValue("Parent", ref mParentID, value); }
        }

        [Association("SupplierCategoryParentChild", typeof(SupplierCategory))]
        public XPCollection<SupplierCategory> Children
        {
            get { return GetCollection<SupplierCategory>("Children"); }
        }
        #endregion
    }
}
