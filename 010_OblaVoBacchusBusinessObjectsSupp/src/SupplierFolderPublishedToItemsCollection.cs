/*
 * Supplies a sortable, searchable child collection of the people and groups that a supplier folder
 * is published to. It is loaded for a parent SupplierFolder or created empty. Three overrides let
 * the inherited base work with supplier types: a per-row builder, a stored procedure name and a
 * factory for new person or group entries.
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
	#region SupplierFolderPublishedToItemsCollection

	[Serializable()]
	public class SupplierFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
	{

		#region Collection Business Methods

		#endregion

		#region Public

		#endregion

		#region Private

		/// <summary>
		/// Sorting and searching are switched on here, and the collection is marked as a child, so
		/// it is saved through its owning folder rather than on its own.
		/// </summary>
		private SupplierFolderPublishedToItemsCollection()
		{
			AllowSort = true;
			AllowFind = true;

			MarkAsChild();

			RegisterToObjects();
		}

		#endregion

		#region Static Factory Methods

		internal static SupplierFolderPublishedToItemsCollection NewSupplierFolderPublishedToItemsCollection()
		{
			return new SupplierFolderPublishedToItemsCollection();
		}

		#endregion
		
		#region Retrive Methods

		/// <summary>
		/// The parent folder is passed to the inherited Fetch. The class's own part in loading is
		/// the procedure name and the row builder defined below.
		/// </summary>
		internal static SupplierFolderPublishedToItemsCollection GetSupplierFolderPublishedToItemsCollection (SupplierFolder parent)
		{
			SupplierFolderPublishedToItemsCollection instance = new SupplierFolderPublishedToItemsCollection();         

			instance.Fetch(parent);
      
			return instance;
		}

		#endregion

        /// <summary>
        /// Turns one reader row into a SupplierFolderPublishedToItem.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return SupplierFolderPublishedToItem.GetSupplierFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get 
            {
                return "SelectSupplierFolderPublishedToItemsBySupplierFolderIDOnSupplierFolderID";
            }
        }

        #region overrides

        /// <summary>
        /// The same id and name go to either the person or the group pair, never both. For example,
        /// id 7, name "Buyers" and isGroup true set GroupID 7 and GroupName "Buyers" and leave the
        /// person fields at their defaults.
        /// </summary>
        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            SupplierFolderPublishedToItem publishedTo = SupplierFolderPublishedToItem.NewSupplierFolderPublishedToItem();

            //
            // if the item is not a group
            //
            if (!isGroup)
            {
                publishedTo.PersonID = id;
                publishedTo.PersonName = name;
            }
            else
            {
                publishedTo.GroupID = id;
                publishedTo.GroupName = name;
            }

            return publishedTo;
        }

        #endregion
    }

	#endregion
}
