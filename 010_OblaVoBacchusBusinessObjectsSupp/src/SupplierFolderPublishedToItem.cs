/*
 * Records a target to which a supplier folder is published, as a child of its parent collection.
 * New items get an ID from Session2, and loaded items are filled by the base Fetch from a reader
 * row. The only supplier-specific detail is the "SupplierFolderID" name returned to the base
 * class's FolderIDString.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using CSLA;
	using Bacchus.DataAccess;
	using CSLA.Data;
	using OblaVo.CSLAUtils.Session;
	using GotDotNet.ApplicationBlocks.Data;
	using OblaVo.Bacchus.Security.Common;
	using OblaVo.QueryBuilder;

	[Serializable()]
	public class SupplierFolderPublishedToItem : FolderPublishedToItem {
		/// <summary>
		/// Both constructors come through here, so every item is marked as a child.
		/// </summary>
		private SupplierFolderPublishedToItem() {
			/* Force constructor to be used */
			MarkAsChild();
		}

		private SupplierFolderPublishedToItem(int ID)
			: this() {
			SetID(ID);
		}

		#region Factory Methods

		internal static SupplierFolderPublishedToItem NewSupplierFolderPublishedToItem() {
			return new SupplierFolderPublishedToItem(Session2.NewID);
		}

		internal static SupplierFolderPublishedToItem GetSupplierFolderPublishedToItem(SafeDataReader reader) {
			SupplierFolderPublishedToItem _supplierFolderPublishedToItem = new SupplierFolderPublishedToItem();
			_supplierFolderPublishedToItem.Fetch(reader);
			return _supplierFolderPublishedToItem;
		}

		#endregion   // End factory methods

		#region Properties

		protected override string FolderIDString {
			get { return "SupplierFolderID"; }
		}
		#endregion

	}
}
