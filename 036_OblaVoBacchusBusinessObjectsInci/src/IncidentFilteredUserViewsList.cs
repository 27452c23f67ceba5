using CSLA;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// Filters a list of user views down to the views of a single view type.
    /// </summary>
    public class IncidentFilteredUserViewsList : FilterableCollectionBase, ITypedList
    {
        /// <summary>
        /// The range compare with equal bounds keeps only the views whose Key equals viewType.
        /// </summary>
        public IncidentFilteredUserViewsList(UserViewsList list, int viewType)
            : base(list)
        {

            // show only the views of the given type
            Filters.Add(new LongInRangeComparer("Key", viewType, viewType));


        }
        #region ITypedList Members

        /// <summary>
        /// Binding sees UserView properties whatever items the filtered list holds.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(UserView));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        #endregion
    }
}
