/*
 * Persistent lookup row in table zSupplierApprovalStatus with a name up to 200 characters, a sort
 * order and a visibility flag, each set through SetPropertyValue. Suppliers point at it through
 * their SupplierApprovalStatusID column.
 */
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Supplier
{
    [PersistentAttribute("zSupplierApprovalStatus")]
    public class SupplierApprovalStatus : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region member variables
        string mName;
        bool mIsVisible;
        int mSortOrder;
        #endregion

        public SupplierApprovalStatus(Session session)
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
        /// SortOrder and IsVisible are only stored; any ordering or hiding happens in the code that
        /// queries them.
        /// </summary>
        public int SortOrder
        {
            get { return mSortOrder; }
            set { SetPropertyValue("SortOrder", ref mSortOrder, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue("IsVisible", ref mIsVisible, value); }
        }

        #endregion
    }
}
