/*
 * Decides whether a supplier can be deleted. It first runs CountSupplierReferences, and if no
 * count is positive it asks PersonRefStatusRO whether any of the supplier's contacts are
 * referenced. IsReferenced is set from both checks. Only an unreferenced supplier has its linked
 * attachment paths read into ManagedAttachmentsToDelete as PathDeleteInfo entries. The object is
 * obtained through GetSupplierDeleteStatusCheck, which places the Supplier itself in the criteria.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System;
   using CSLA;
   using System.Data;
   using GotDotNet.ApplicationBlocks.Data;
   using System.Collections;
   using OblaVo.Bacchus.BusinessObjects.Common;
   using CSLA.Data;
   using OblaVo.Bacchus.BusinessObjects.Attributes;
   using OblaVo.CSLAUtils.Session;

   [Serializable()]
   public class SupplierDeleteStatusCheck : BacchusReadOnlyBase {
      #region Private fields
      private bool mIsReferenced;
      /// <summary>
      /// Created empty by the constructor and stays empty when the supplier is referenced.
      /// </summary>
      private ArrayList mManageAttachmentsToDelete;
      #endregion  // End private fields

      #region Properties

      public bool IsReferenced {
         get { return mIsReferenced; }
      }

      public ArrayList ManagedAttachmentsToDelete {
         get { return mManageAttachmentsToDelete; }
      }
      #endregion   // End properties

      private SupplierDeleteStatusCheck() {
         mManageAttachmentsToDelete = new ArrayList();
      }

      public static SupplierDeleteStatusCheck GetSupplierDeleteStatusCheck(Supplier supplier) {
         return Session2.Instance().GetObject(new Criteria(supplier)) as SupplierDeleteStatusCheck;
      }

      [Serializable()]
      private class Criteria : CriteriaBase {
         public Supplier mSupplier;
         public Criteria(Supplier supplier) : base(typeof(SupplierDeleteStatusCheck)) {
            mSupplier = supplier;
         }
      }

      protected override void DataPortal_Fetch(object criteria) {
         Criteria localCriteria = (Criteria)criteria;
         Fetch(localCriteria.mSupplier);
      }

      private void Fetch(Supplier supplier) {
         using (IDbConnection conn = this.CreateConnection()) {
            conn.Open();
            try {
               AdoHelper helper = AdoHelper.CreateHelper(Provider);
               GetSupplierDeleteInfo(conn, helper, supplier);
            }
            finally {
               conn.Close();
            }
         }
      }

      private void GetSupplierDeleteInfo(IDbConnection conn, AdoHelper helper, Supplier supplier) {
         bool _hasDependency = false;
         // Each result set holds one count in its first column. The loop stops at the first
         // positive count or when no result sets remain. For counts 0, 3, 5 it stops at the second
         // set with a dependency. A set with no rows leaves the flag unchanged.
         using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, "CountSupplierReferences", supplier.ID))) {
            do {
               if (dr.Read()) {
                  _hasDependency = (dr.GetInt32(0) > 0);
               }
            } while (_hasDependency == false && dr.NextResult());
         }

         if (!_hasDependency) {
            //
            // check for references of this supplier's related persons (ie. suppliers client/contact)
            //
            ArrayList supplierContactIDs = new ArrayList();

            // Collects the IDs of every contact in the collection, including contacts flagged
            // through IsContactDeleted.
            foreach (SupplierContact _contact in supplier.SupplierContactsCollection) {
               supplierContactIDs.Add(_contact.ID);
            }

            PersonRefStatusRO _supplierContactRefStatus = PersonRefStatusRO.GetConflictStatus(supplierContactIDs);
            if (_supplierContactRefStatus.RefStatus == PersonRefStatus.HasRefs)
               _hasDependency = true;
         }

         mIsReferenced = _hasDependency;

         if (!mIsReferenced) {
            using (SafeDataReader attachmentPathsReader = new SafeDataReader(helper.ExecuteReader(conn, "SelectSupplierLinkedAttachmentPaths", supplier.ID))) {
               // The path query is read as three result sets.
               PopulateDeleteInfo(attachmentPathsReader, 3);
            }
         }
      }

      /// <summary>
      /// A sorted list both orders the paths and drops repeats: a path already seen
      /// in any of the result sets is kept once.
      /// </summary>
      private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, int resultSetCount) {
         SortedList filePathsList = new SortedList();
         for (int i = 0; i < resultSetCount; i++) {
            while (attachmentPathsReader.Read()) {
               string filePath = attachmentPathsReader.GetString(0);
               filePathsList[filePath] = true;
            }
            // NextResult is called after every set, including the last, to step through
            // resultSetCount sets.
            attachmentPathsReader.NextResult();
         }

         foreach (DictionaryEntry _filePath in filePathsList) {
            // The sorted keys come in ascending order and each is inserted at index 0, so the list
            // ends up descending. Paths "a", "b", "c" become c, b, a.
            this.mManageAttachmentsToDelete.Insert(0, new PathDeleteInfo((string)_filePath.Key));
         }
      }
   }
}
