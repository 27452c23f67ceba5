/*
 * Holds the people and groups a change request folder is published to, as a child collection of
 * that folder. Rows are loaded through a stored procedure keyed by the parent folder, and the
 * reader override turns each row into an item. New entries are built from an id, a name and a
 * person-or-group flag.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    #region Business Objects

    /// <summary>
    /// ChangeRequestFolderPublishedToItemsCollection collection (editable)
    /// </summary>
    [Serializable]
    public class ChangeRequestFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
    {
        #region Factory Methods

        /// <summary>
        /// Both factories go through this constructor, so every instance is sortable, searchable,
        /// marked as a child of its folder and passed through RegisterToObjects before any data is
        /// loaded.
        /// </summary>
        private ChangeRequestFolderPublishedToItemsCollection()
        {
            this.AllowSort = true;
            this.AllowFind = true;
            this.MarkAsChild();
            RegisterToObjects();
        }

        internal static ChangeRequestFolderPublishedToItemsCollection NewChangeRequestFolderPublishedToItemsCollection()
        {
            return new ChangeRequestFolderPublishedToItemsCollection();
        }

        /// <summary>
        /// Fetch runs on the new instance with the parent folder; the stored procedure name and the
        /// per-row factory come from the overrides below.
        /// </summary>
        internal static ChangeRequestFolderPublishedToItemsCollection GetChangeRequestFolderPublishedToItemsCollection(ChangeRequestFolder parent)
        {
            ChangeRequestFolderPublishedToItemsCollection col = new ChangeRequestFolderPublishedToItemsCollection();
            col.Fetch(parent);
            return col;
        }

        #endregion

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return ChangeRequestFolderPublishedToItem.GetChangeRequestFolderPublishedToItem(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectChangeRequestFolderPublishedToItemsByChangeRequestFolderID"; }
        }

        /// <summary>
        /// The flag picks which pair is filled, and the other pair keeps whatever
        /// NewChangeRequestFolderPublishedToItem gave it; for example (7, "Editors", true) sets
        /// GroupID 7 and GroupName "Editors".
        /// </summary>
        protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
        {
            ChangeRequestFolderPublishedToItem publishedItem = ChangeRequestFolderPublishedToItem.NewChangeRequestFolderPublishedToItem();
            if (!isGroup)
            {
                publishedItem.PersonID = id;
                publishedItem.PersonName = name;
            }
            else
            {
                publishedItem.GroupID = id;
                publishedItem.GroupName = name;
            }
            return publishedItem;
        }
    }

    #endregion
}
