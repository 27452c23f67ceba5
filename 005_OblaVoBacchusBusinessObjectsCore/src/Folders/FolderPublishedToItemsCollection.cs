/*
 * Holds a folder's publish targets and refuses duplicates by person or group rather than by item
 * ID. Derived classes create new items through CreateNewPublishedToItem.
 */
using System;

using Csla;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	[Serializable()]
	public abstract class FolderPublishedToItemsCollection<T, C> : BacchusBusinessListBase<T,C>, IFolderPublishedToItemsCollection
		where
			T: FolderPublishedToItemsCollection<T,C>
		where
			C: FolderPublishedToItem<C>
	{
		#region Constructors

		protected FolderPublishedToItemsCollection()
		{
		}

		#endregion
		
		#region Methods

		#region Public

		protected abstract C CreateNewPublishedToItem(int id, string name, bool isGroup);

		public IBacchusGenericBusinessBase ItemByID(int ID)
		{
			return base.ItemByID(ID);
		}

		public bool Contains(C publishedToItem)
		{
			foreach (C item in this)
			{
				// An ID of -1 never matches, so two items match only on a real shared person or
				// group. For example, an existing PersonID 7 blocks adding person 7 again.
				if ((item.PersonID != -1 && item.PersonID == publishedToItem.PersonID) || (item.GroupID != -1 && item.GroupID == publishedToItem.GroupID))
				{
					return true;
				}
			}

			return false;
		}

		public void Add(int id, string name, bool isGroup)
		{
			C newPublishToItem = CreateNewPublishedToItem(id, name, isGroup);

			if (!Contains(newPublishToItem))
			{
				Add(newPublishToItem);
			}
		}

        public void Remove(int ID)
        {
            // Looks the item up by its own ID, then removes it only if it was found and Contains
            // matches it. An unknown ID does nothing.
            C itemToBeRemoved = base.ItemByID(ID);
            if (itemToBeRemoved != null && Contains(itemToBeRemoved))
            {
                Remove(itemToBeRemoved);
            }
        }
        		
		#endregion

		#endregion
	}
}
