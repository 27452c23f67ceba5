using System.ComponentModel;
using System.Collections.Generic;

using OblaVo.Bacchus.BusinessObjects.Common;

using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Class to show just the active <see cref="CustomerContact"/>s of the given 
	/// collection
	/// </summary>
    public class CustomerContactFilteredList : FilterableCollectionBase, ITypedList
	{
        /// <summary>
        /// Creates a new instance of the <see cref="CustomerContactFilteredList"/> class
        /// </summary>
        /// <param name="customerContacts">The <see cref="CustomerContactsCollection"/> to use
        /// in this collection.</param>
        public CustomerContactFilteredList(CustomerContactsCollection customerContacts)
            : base(customerContacts)
        {
            AllowEdit = true;
            SetupFilters();
        }

		private void SetupFilters()
		{
            // Only contacts whose IsContactDeleted is false are shown; the deleted ones stay in
            // the underlying collection.
            Filters.Add(new BooleanEqualsComparer("IsContactDeleted", false));
		}
		/// <summary>
		/// Gets the <see cref="CustomerContact"/> in this collection at the given index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public CustomerContact this[int index]
		{
            get { return List[index] as CustomerContact; }
		}

        #region ITypedList Members
        /// <summary>
        /// Retrieves the description data for the given object so that this collection
        /// is aware with the correct format of the data contained in the collection
        /// </summary>
        /// <param name="listAccessors"></param>
        /// <returns></returns>
        public System.ComponentModel.PropertyDescriptorCollection GetItemProperties(System.ComponentModel.PropertyDescriptor[] listAccessors)
        {
            // Columns always come from the CustomerContact type's properties, whatever list
            // accessors are passed in.
            return TypeDescriptor.GetProperties(typeof(CustomerContact));
        }

        public string GetListName(System.ComponentModel.PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }
        #endregion
	}
}
