/*
 * Lookup row in the zSupplierApprovalStatus table, which Supplier references through its
 * SupplierApprovalStatusID column. It holds a name, a sort position and a visibility flag, each
 * set through SetPropertyValue so XPO tracks the change.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    [Persistent("zSupplierApprovalStatus")]
    public class SupplierApprovalStatus : Xpo.Common.BaseObject
    {
        private string mName;
        private bool mIsVisible;
        private int mSortOrder;

        public SupplierApprovalStatus(Session session) : base(session) { }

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
        /// Stored as given; this class allows duplicates and gaps.
        /// </summary>
        public int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                SetPropertyValue<int>("SortOrder", ref mSortOrder, value);
            }
        }

        /// <summary>
        /// False on a new record until it is set, since the field has no initial value.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return mIsVisible;
            }
            set
            {
                SetPropertyValue<bool>("IsVisible", ref mIsVisible, value);
            }
        }
    }

}
