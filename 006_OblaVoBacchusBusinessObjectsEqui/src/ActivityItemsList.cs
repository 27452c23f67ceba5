using System;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CommonStructures;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
       /// <summary>
	/// This is a generated <see cref="ActivityItemsList"/> business object.
    /// This class is a root collection.
	/// </summary>
	[Serializable]
	public class ActivityItemsList : BacchusRootCollectionBase2
	{
		
		/// <summary>
		/// Gets a <see cref="ActivityItem"/> item from the collection using it's indexer.
		/// </summary>
		/// <param name="index">The index of <see cref="ActivityItem"/> to be retrieved.</param>
        public ActivityItem this[int index]
        {
            get { return List[index] as ActivityItem; }
        }

        /// <summary>
        /// Each item is added one by one; the same item added twice appears twice, as nothing here
        /// checks for duplicates.
        /// </summary>
        internal void AddActivityItems(ActivityItemsCollection collection)
        {
            foreach (ActivityItem item in collection)
                Add(item);
        }

        /// <summary>
        /// Taking a filtered list copies in only the items that pass its filter, not the full
        /// underlying collection.
        /// </summary>
        internal void AddActivityItems(ActivityItemsFilteredList filteredList)
        {
            foreach (ActivityItem item in filteredList)
                Add(item);
        }

		/// <summary>
		/// Creates a new empty instance of the <see cref="ActivityItemsList"/> collection.
		/// </summary>
		public ActivityItemsList()
		{}
	}
}
