/*
 * Declares an abstract collection whose subclasses add, remove and test membership of items by
 * integer ID.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public abstract class AssignedItemsCollectionBase : BacchusBusinessCollectionBase
	{
		public abstract void AddAssignedItem(int ID, String description);
		public abstract void RemoveAssignedItem(int ID);
		public abstract bool Contains(int ID);
	}
}
