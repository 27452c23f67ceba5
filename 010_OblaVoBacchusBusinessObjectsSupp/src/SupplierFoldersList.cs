/*
 * Root list of supplier folders, loaded through Session2 with a condition that UpdateCriteria
 * adjusts for the folder type and the SupplierFolder type name. Each factory sets mFolderType and
 * then registers the list on the "SupplierFolder" channel. The base class builds its query from
 * GetSelectFields, turns each row into a folder through PopulateObject, and uses GetNewList when
 * it needs an empty list.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using CSLA;
	using Bacchus.DataAccess;
	using CSLA.Data;
	using OblaVo.CSLAUtils.Session;
	using GotDotNet.ApplicationBlocks.Data;
	using OblaVo.Filters.Conditions;
	using OblaVo.ExceptionManagement;
	using OblaVo.QueryBuilder;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes;

	[Serializable()]
   public class SupplierFoldersList : FolderObjectsList {
		public SupplierFolder this[int index] {
			get { return List[index] as SupplierFolder; }
		}

		private SupplierFoldersList() { }

		#region Factory methods
      
		public static SupplierFoldersList NewSupplierFoldersList(FolderType type) {
			SupplierFoldersList _supplierFolders = new SupplierFoldersList();
			_supplierFolders.mFolderType = type;
         _supplierFolders.RegisterToChannel("SupplierFolder");
			return _supplierFolders;
		}

      /// <summary>
      /// Starts from an empty SimpleCondition, so only the adjustments from UpdateCriteria
      /// constrain the load.
      /// </summary>
      public static SupplierFoldersList GetSupplierFoldersList(FolderType type) {
         SupplierFoldersList _supplierFolders = Session2.Instance().GetList(new DefaultCriteria(
            UpdateCriteria(new SimpleCondition(), type, typeof(SupplierFolder).Name),
            typeof(SupplierFoldersList))) as SupplierFoldersList;
			_supplierFolders.mFolderType = type;
         _supplierFolders.RegisterToChannel("SupplierFolder");
			return _supplierFolders;
      }

		public static SupplierFoldersList GetSupplierFoldersList(Condition condition, FolderType type) {
			SupplierFoldersList _supplierFolders = Session2.Instance().GetList(new DefaultCriteria(
				UpdateCriteria(condition, type, typeof(SupplierFolder).Name),
				typeof(SupplierFoldersList))) as SupplierFoldersList;
			_supplierFolders.mFolderType = type;
         _supplierFolders.RegisterToChannel("SupplierFolder");
			return _supplierFolders;
		}

		/// <summary>
		/// The asynchronous path sends a FolderCriteria rather than a DefaultCriteria. The state
		/// object is passed through unchanged.
		/// </summary>
		public static IAsyncResult BeginGetList(FolderType type, Condition searchCondition, AsyncCallback callback, object state) {
			searchCondition = UpdateCriteria(searchCondition, type, typeof(SupplierFolder).Name);
			return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition,
				typeof(SupplierFoldersList)), callback, state);
		}

		public static SupplierFoldersList EndGetList(IAsyncResult ar) {
			SupplierFoldersList _supplierFolders = (SupplierFoldersList)Session2.Instance().EndGetList(ar);

			// The folder type is restored only when the caller passed a FolderType as the state.
			// Otherwise mFolderType keeps whatever the load produced.
			if ((ar.AsyncState != null) && (ar.AsyncState is FolderType)) {
				_supplierFolders.mFolderType = (FolderType)ar.AsyncState;
			}
         _supplierFolders.RegisterToChannel("SupplierFolder");

			return _supplierFolders;
		}

		#endregion

		#region Overrides

		protected override FieldCollection GetSelectFields() {
			return SupplierFolder.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader) {
			return SupplierFolder.GetSupplierFolder(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList() {
			// New lists made for the base class are always Static.
			return SupplierFoldersList.NewSupplierFoldersList(FolderType.Static);
		}

		protected override string GetFetchContext() {
			return "SupplierFolder";
		}

		#endregion

	}
}
