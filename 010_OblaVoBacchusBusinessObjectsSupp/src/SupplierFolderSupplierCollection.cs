/*
 * Provides the sortable, searchable child collection of suppliers attached to a supplier folder.
 * It is created empty or loaded for a parent SupplierFolder. Overrides give the inherited base its
 * stored procedure name, a builder for each fetched row and a factory that wraps a bare supplier
 * ID in a SupplierFolderSupplier.
 */
using System;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	#region SupplierFolderSupplierCollection

	[Serializable()]
	public class SupplierFolderSupplierCollection : FolderRelatedObjectsCollection
	{

		#region Collection Business Methods

		#endregion

		#region Public

		#endregion

		#region Private

		private SupplierFolderSupplierCollection()
		{
			AllowSort = true;
			AllowFind = true;
			// As a child, the collection is saved through its parent folder.
			MarkAsChild();
		}

		#endregion

		#region Static Factory Methods

		internal static SupplierFolderSupplierCollection NewSupplierFolderSupplierCollection()
		{
			return new SupplierFolderSupplierCollection();
		}

		#endregion
		
		#region Retrive Methods

		/// <summary>
		/// The parent is handed to the inherited Fetch, which can use the overrides below for the
		/// procedure name and row conversion.
		/// </summary>
		internal static SupplierFolderSupplierCollection GetSupplierFolderSupplierCollection (SupplierFolder parent)
		{
			SupplierFolderSupplierCollection instance = new SupplierFolderSupplierCollection();         

			instance.Fetch(parent);
      
			return instance;
		}

		#endregion

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return SupplierFolderSupplier.GetSupplierFolderSupplier (reader);
        }

        /// <summary>
        /// The ID given is used as the new entry's own ID, through the SupplierFolderSupplier(int)
        /// constructor.
        /// </summary>
        protected override FolderRelatedObject CreateNewRelatedObject(int ID)
        {
            return SupplierFolderSupplier.NewSupplierFolderSupplier(ID);
        }

        protected override string FetchSprocName
        {
            get 
            {
                return "SelectSupplierFolderSuppliersBySupplierFolderIDOnSupplierFolderID";
            }
        }
    }

	#endregion
}
