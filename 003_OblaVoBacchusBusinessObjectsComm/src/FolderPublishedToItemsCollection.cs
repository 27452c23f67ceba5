/*
 * Holds a folder's published-to entries and creates new ones through a subclass factory. An entry
 * is added only if no listed entry already has the same person or group. Contains compares person
 * IDs and group IDs separately and skips -1, so a group entry never matches a person entry with
 * the same number.
 */
using System;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public abstract class FolderPublishedToItemsCollection : BacchusBusinessCollectionBase2
	{
        protected FolderPublishedToItemsCollection()
        {
        }

        protected abstract FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup);

		/// <summary>
		/// Allows strongly-typed access to Folder PublishedToItems by index.
		/// </summary>
		public FolderPublishedToItem this[int index]
		{
			// Gives null if the element at that index is not a FolderPublishedToItem.
			get { return base.List[index] as FolderPublishedToItem; }
		}

		public void Add(int id, string name, bool isGroup)
		{
			FolderPublishedToItem item =this.CreateNewPublishedToItem(id, name, isGroup);
			
			if (!Contains(item))
				AddItem(item);
		}

		public void Remove(FolderPublishedToItem publishedToItem)
		{
			RemoveItem(publishedToItem);
		}

        public bool Contains(FolderPublishedToItem publishedToItem)
        {
            foreach (FolderPublishedToItem item in base.List)
            {
                // Example: a listed item with GroupID 7 and PersonID -1 does not match a new
                // person 7, but it does match a new group 7.
                if ((item.PersonID != -1 && item.PersonID == publishedToItem.PersonID) ||
                    (item.GroupID != -1 && item.GroupID == publishedToItem.GroupID))
                {
                    return true;
                }
            }

            return false;
        }
	}
}
