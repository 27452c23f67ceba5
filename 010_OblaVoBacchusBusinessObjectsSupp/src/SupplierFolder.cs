/*
 * Adapts the base Folder to suppliers by supplying supplier-specific collections to its hooks. A
 * new folder gets a fresh session ID and an empty published-to collection. Only a Static folder
 * also gets an empty related-suppliers collection. A loaded folder is filled by Fetch from a
 * reader row, and the base calls FetchPublishedToItems and FetchRelatedObjects to obtain its
 * collections. ApplySecurity only sets view permission.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using CSLA;
	using Bacchus.DataAccess;
	using CSLA.Data;
	using OblaVo.CSLAUtils.Session;
	using GotDotNet.ApplicationBlocks.Data;
	using OblaVo.ExceptionManagement;
	using System.Windows.Forms;
	using System.Data.SqlTypes;
	using OblaVo.QueryBuilder;
	using OblaVo.Bacchus.Security.Common;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes;

	[Serializable()]
   public class SupplierFolder : Folder {
		/// <summary>
		/// Every construction path registers the folder, including reader-based loading.
		/// </summary>
		private SupplierFolder() {
			RegisterToObjects();
		}

		private SupplierFolder(int ID, FolderType type)
			: this() {
			SetID(ID);
			InitialisePublishedToItems();
			mFolderType = type;
			// Folder types other than Static get no related-objects collection here.
			if (mFolderType == FolderType.Static)
				InitialiseRelatedObjects();
		}

		private void InitialiseRelatedObjects() {
			mRelatedObjectsCollection = SupplierFolderSupplierCollection.NewSupplierFolderSupplierCollection();
		}

		private void InitialisePublishedToItems() {
			mPublishedToItemsCollection = SupplierFolderPublishedToItemsCollection.NewSupplierFolderPublishedToItemsCollection();
		}

		public static FieldCollection GetSelectProperties() {
			return Folder.GetSelectProperties(typeof(SupplierFolder).Name);
		}

		#region Factory Methods

		public static SupplierFolder NewSupplierFolder(FolderType type) {
			return new SupplierFolder(Session2.NewID, type);
		}

      public static SupplierFolder GetSupplierFolder(int ID) {
         return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(SupplierFolder))) as SupplierFolder;
      }

      internal static SupplierFolder GetSupplierFolder(SafeDataReader reader) {
			SupplierFolder _supplierFolder = new SupplierFolder();
			// Passes false as the second argument to the base Fetch.
			_supplierFolder.Fetch(reader, false);
			return _supplierFolder;
		}

		#endregion   // End factory methods
		protected override FolderPublishedToItemsCollection FetchPublishedToItems() {
			return SupplierFolderPublishedToItemsCollection.GetSupplierFolderPublishedToItemsCollection(this);
		}

		protected override FolderRelatedObjectsCollection FetchRelatedObjects() {
			return SupplierFolderSupplierCollection.GetSupplierFolderSupplierCollection(this);
		}

		protected override void ApplySecurity() {
			// Every supplier folder is made viewable, and no other permission is set here.
			this.mCanView = true;
		}

	}
}
