/*
 * Holds the objects filed in a folder, addressed by each related object's ID. Derived classes
 * build new entries through CreateNewRelatedObject.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	[Serializable()]
	public abstract class FolderRelatedObjectsCollection<T,C> : BacchusBusinessListBase<T,C>, IFolderRelatedObjectsCollection
		where
			T: FolderRelatedObjectsCollection<T,C>
		where
			C: FolderRelatedObject<C>
	{
		#region Constructors

		protected FolderRelatedObjectsCollection()
		{
		}

		#endregion
		
		#region Methods

		#region Public

		protected abstract C CreateNewRelatedObject(int objectID);

		public void Add(int ID)
		{
			C newObject = CreateNewRelatedObject(ID);
			if (!Contains(newObject))
			{
				Add(newObject);
			}
		}

		/// <summary>
		/// Hides the base Contains with an ID test that reports true when ItemByID finds an entry.
		/// </summary>
		public virtual new bool Contains(int ID)
		{
			return (ItemByID(ID) != null);
		}

		/// <summary>
		/// An ID that is not in the collection is ignored.
		/// </summary>
		public void Remove(int ID)
		{
			C item = base.ItemByID(ID);
			if (item != null)
			{
				Remove(item);
			}
		}

		public IBacchusGenericBusinessBase ItemByID(int ID)
		{
			return base.ItemByID(ID);
		}

		#endregion

		#endregion
	}
}
