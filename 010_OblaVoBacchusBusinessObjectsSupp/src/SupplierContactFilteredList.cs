/*
 * Presents a SupplierContactsCollection as an editable, filtered view that shows only contacts
 * whose IsContactDeleted is false. It reports SupplierContact's properties to data binding through
 * ITypedList.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System.ComponentModel;
   using CSLA;
   
   public class SupplierContactFilteredList : FilterableCollectionBase, ITypedList {
      public SupplierContactFilteredList(SupplierContactsCollection supplierContacts)
         : base(supplierContacts) {
         AllowEdit = true;
         SetupFilters();
      }

      public SupplierContact this[int index] {
         get { return List[index] as SupplierContact; }
      }

      private void SetupFilters() {
         Filters.Add(new BooleanEqualsComparer("IsContactDeleted", false));
      }

      #region ITypedList Members

      public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
         // The properties come from the type rather than from a row, so bound columns exist even
         // when the view is empty.
         return TypeDescriptor.GetProperties(typeof(SupplierContact));
      }

      public string GetListName(PropertyDescriptor[] listAccessors) {
         return string.Empty;
      }
      #endregion

  }
}
