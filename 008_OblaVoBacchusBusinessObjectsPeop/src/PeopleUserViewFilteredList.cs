/*
 * Wraps a UserViewsList as a filtered view limited to one view type. ITypedList exposes UserView
 * properties so bound controls see its columns.
 */
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    public class PeopleUserViewFilteredList : FilterableCollectionBase, ITypedList
    {
        public PeopleUserViewFilteredList(UserViewsList list, int viewType) : base(list)
        {
            // Adds a LongInRangeComparer on "Key" with viewType as both bounds of the range.
            Filters.Add(new LongInRangeComparer("Key", viewType, viewType));
        }


        #region ITypedList Members

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Returns UserView properties regardless of listAccessors.
            return TypeDescriptor.GetProperties(typeof(UserView));
           
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        #endregion
    }


    
}
