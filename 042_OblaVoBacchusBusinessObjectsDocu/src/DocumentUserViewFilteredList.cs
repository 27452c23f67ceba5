/*
 * A filtered view over a UserViewsList that keeps only the entries whose "Key" equals the given
 * view type. ITypedList is implemented so data-bound controls get UserView's property descriptors
 * and an empty list name.
 */
using System;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using CSLA;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// DocumentUserViewFilteredList (Filtered CSLA Collection).<br/>
    /// This is a generated <see cref="DocumentUserViewFilteredList">DocumentUserViewFilteredList</see> filtered collection.
    /// </summary>
    public class DocumentUserViewFilteredList : FilterableCollectionBase, ITypedList
    {
        public DocumentUserViewFilteredList(UserViewsList list, int viewType)
            : base(list)
        {
            // Passing viewType as both the lower and the upper bound turns the range check into an
            // equality test, so a viewType of 3 keeps only the items whose Key is 3.
            Filters.Add(new LongInRangeComparer("Key", viewType, viewType));
        }
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return System.ComponentModel.TypeDescriptor.GetProperties(typeof(UserView));
        }
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return String.Empty;
        }
    }
}
