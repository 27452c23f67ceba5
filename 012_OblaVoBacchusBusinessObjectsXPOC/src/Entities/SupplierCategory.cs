/*
 * Maps supplier categories to the ySupplierCategory table as a tree. Parent is saved in the
 * ParentID column, and Children is the other end of the SupplierCategoryParentChild association.
 * Supplier points at one category through SupplierCategoryID.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    [Persistent("ySupplierCategory")]
    public class SupplierCategory : Xpo.Common.BaseObject
    {
        private string mName;
        private string fCalculatedPath;
        private SupplierCategory mParentID;

        public SupplierCategory(Session session) : base(session) { }

        [Size(200)]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref mName, value);
            }
        }

        /// <summary>
        /// Path text of up to 2000 characters; nothing in this class recomputes it when Name or
        /// Parent changes.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get
            {
                return fCalculatedPath;
            }
            set
            {
                SetPropertyValue<string>("CalculatedPath", ref fCalculatedPath, value);
            }
        }


        /// <summary>
        /// Null marks a root category. XPO keeps the Children of the old and new parent in step
        /// when this reference changes.
        /// </summary>
        [Persistent("ParentID"), Association("SupplierCategoryParentChild")]
        public SupplierCategory Parent
        {
            get
            {
                return mParentID;
            }
            set
            {
                SetPropertyValue<SupplierCategory>("Parent", ref mParentID, value);
            }
        }

        /// <summary>
        /// Built on first access from the categories whose ParentID holds this category's key.
        /// </summary>
        [Association("SupplierCategoryParentChild", typeof(SupplierCategory))]
        public XPCollection<SupplierCategory> Children
        {
            get
            {
                return GetCollection<SupplierCategory>("Children");
            }
        }
    }

}
