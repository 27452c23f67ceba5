/*
 * Wraps a UserViewsList in a filterable view that can be narrowed to a single view type and that
 * reports UserView properties for data binding.
 */
using CSLA;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public class AuditUserViewFilteredList : FilterableCollectionBase, ITypedList
    {
        public AuditUserViewFilteredList(BusinessObjects.Common.UserViewsList list)
            : base(list)
        {
        }

        public void ApplyFilter(int viewType)
        {
            // Clearing first makes each call replace the previous filter instead of adding to it.
            Filters.Clear();
            // A range from viewType to viewType is an exact match: with viewType 3, only items
            // whose Key is 3 remain.
            Filters.Add(new LongInRangeComparer("Key", viewType, viewType));
            ApplyFilter();
        }

        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Returns the same UserView columns whatever listAccessors are passed.
            return TypeDescriptor.GetProperties(typeof(BusinessObjects.Common.UserView));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        #endregion
    }
}
