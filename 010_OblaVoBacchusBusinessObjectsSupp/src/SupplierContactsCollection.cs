/*
 * Holds one supplier's contacts as a CSLA child collection. It is filled through the
 * SelectSupplierContactsBySupplierID procedure, one SupplierContact.GetSupplierContact(reader) per
 * row. Lookups by ID or by item are linear scans. Add and Remove act only when Contains agrees, so
 * adding the same item twice keeps a single entry. Contacts flagged through IsContactDeleted stay
 * in the list, and FilteredContactCount skips them. ContainsDeleted searches the base class's
 * deletedList instead of the live list.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System;
   using System.Collections;
   using CSLA;
   using Bacchus.DataAccess;
   using CSLA.Data;
   using OblaVo.CSLAUtils.Session;
   using GotDotNet.ApplicationBlocks.Data;
   using System.Data.SqlClient;
   using OblaVo.Bacchus.BusinessObjects.Common;
   using System.Data;

   [Serializable()]
   public class SupplierContactsCollection : BacchusBusinessCollectionBase {

      /// <summary>
      /// Returns the first contact with the given ID, or null when none matches.
      /// </summary>
      public SupplierContact SupplierContactByID(int ID)
      {
         foreach (SupplierContact _supplierContact in this)
         {
            if (_supplierContact.ID.Equals(ID))
               return _supplierContact;
         }
         return null;
      }

      public SupplierContact this[int index] {
         get { return List[index] as SupplierContact; }
      }

      public void Add(SupplierContact item) {
         // Contains compares with Equals, so a second reference to an item already listed is not
         // added again.
         if (this.Contains(item) == false)
            List.Add(item);
      }

      /// <summary>
      /// Names are compared with exact, case-sensitive string equality. The ID test keeps the item
      /// from matching itself. For example, two "Ann"/""/"Smith" contacts with IDs 5 and 7 make the
      /// check true for either one.
      /// </summary>
      public bool IsDuplicateInCollection(SupplierContact item) {
         IEnumerator e = List.GetEnumerator();
         while (e.MoveNext()) {
            SupplierContact _contact = (SupplierContact)e.Current;
            if ((item.FirstName == _contact.FirstName) &&
                (item.MiddleName == _contact.MiddleName) &&
                (item.LastName == _contact.LastName) &&
                (item.ID != _contact.ID)) {
               return true;
            }
         }
         return false;
      }

      public SupplierContact AddNewSupplierContact() {
         // The new contact gets a fresh session ID and is returned so the caller can fill it in.
         SupplierContact newSupplierContact = SupplierContact.NewSupplierContact();
         Add(newSupplierContact);
         return newSupplierContact;
      }

      public void Remove(SupplierContact item) {
         if (this.Contains(item))
            List.Remove(item);
      }

      /// <summary>
      /// Removes only the first contact with that ID and returns at once. Nothing happens when no
      /// contact matches.
      /// </summary>
      public void Remove(int ID)
      {
         foreach (SupplierContact _supplierContact in this)
         {
            if (_supplierContact.ID.Equals(ID))
            {
               Remove(_supplierContact);
               return;
            }
         }
      }
           
      internal Supplier GetParentSupplier() {
         // Returns null when there is no parent or the parent is not a Supplier.
         if (Parent != null)
            return Parent as Supplier;
         return null;
      }
      
      /// <summary>
      /// Counts only contacts whose IsContactDeleted is false, matching what
      /// SupplierContactFilteredList shows.
      /// </summary>
      public int FilteredContactCount
      {
         get
         {
             int count = 0;
            foreach (SupplierContact _contact in this)
            {
               if (_contact.IsContactDeleted == false)
                  count++;
            }
             return count;
         }
      }

      public bool Contains(SupplierContact item) {
         foreach (SupplierContact _supplierContact in this) {
               if (_supplierContact.Equals(item)) {                  
                  return true;
               }                     
         }
         return false;
      }

      public bool Contains(int ID)
      {
         foreach (SupplierContact _supplierContact in this)
         {
            if (_supplierContact.ID.Equals(ID))
            {
               return true;
            }
         }
         return false;
      }

      public bool ContainsDeleted(SupplierContact item) {
         // Searches deletedList rather than the live list.
         foreach (SupplierContact _supplierContact in deletedList)
         {
            if (_supplierContact.Equals(item))
            {
               return true;
            }
         }
         return false;
      }
      
      public bool ContainsDeleted(int ID)
      {
         foreach (SupplierContact _supplierContact in deletedList)
         {
            if (_supplierContact.ID.Equals(ID))
            {
               return true;
            }
         }
         return false;
      }

      [Serializable()]
      private class Criteria : CriteriaBase {
         /// <summary>
         /// Holds the owning supplier's ID, and -1 means none was given.
         /// </summary>
         public int mParentID = -1;
         public Criteria(int parentID)
            : base(typeof(SupplierContactsCollection)) {
            mParentID = parentID;
         }
      }

      /// <summary>
      /// Sorting and finding are enabled, and marking the collection as a child ties its saving to
      /// the parent Supplier.
      /// </summary>
      private SupplierContactsCollection() {
         AllowSort = true;
         AllowFind = true;
         MarkAsChild();
      }

      internal static SupplierContactsCollection NewSupplierContactsCollection() {
         return new SupplierContactsCollection();
      }

      internal static SupplierContactsCollection GetSupplierContactsCollection(Supplier parent) {
         // Loads through Session2, which leads to DataPortal_Fetch with the supplier's ID.
         return Session2.Instance().GetList(new Criteria(parent.ID)) as SupplierContactsCollection;
      }

      protected override void DataPortal_Create(Object criteria) {
         // Only casts the criteria, so a created collection starts empty.
         Criteria localCriteria = (Criteria)criteria;
      }

      protected override void DataPortal_Fetch(Object criteria) {
         Criteria localCriteria = criteria as Criteria;       
         Fetch(localCriteria.mParentID);
      }

      private void Fetch(Supplier parent) {
         Fetch(parent.ID);
      }

      /// <summary>
      /// Each row is appended straight to List and does not pass through Add's Contains check. The
      /// return inside the try still runs both finally blocks, so the reader and the connection
      /// close on success and on error.
      /// </summary>
      private void Fetch(int parentID) {
         using (IDbConnection conn = CreateConnection()) {
            conn.Open();
            try {
               AdoHelper helper = AdoHelper.CreateHelper(Provider);
               using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectSupplierContactsBySupplierID", parentID))) {
                  try {
                     while(reader.Read()) {
                        List.Add(SupplierContact.GetSupplierContact(reader));
                     }
                     return;
                  }
                  finally {
                     reader.Close();
                  }
               }
            }
            finally {
               conn.Close();
            }
         }
      }
   }

}
