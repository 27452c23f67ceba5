using System.ComponentModel;
using OblaVo.CommonStructures;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// A filtered view over an ActivityItemsCollection that shows only current items, as
    /// CurrentActivityItemsFilter defines them.
    /// </summary>
    public class ActivityItemsFilteredList: FilterableCollectionBase, ITypedList
    {
		internal ActivityItemsFilteredList(ActivityItemsCollection activityItems): base(activityItems)
		{
			// The filter is fixed at construction; the view keeps every unperformed item and the
			// last performed one.
			Filters.Add(new CurrentActivityItemsFilter());
		}

		#region ITypedList Members

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			// Naming and property lookup go to the shared TypedList helper, so bound grids see
			// ActivityItem columns.
			return TypedList.GetListName(this, listAccessors);
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypedList.GetItemProperties(this, listAccessors);
		}

		#endregion
		
		/// <summary>
		/// Gets an <see cref="ActivityItem"/> collection item from the collection.
		/// </summary>
		/// <param name="index">The index of <see cref="ActivityItem"/></param>
		/// <returns>The <see cref="ActivityItem"/> with the specified index.</returns>
		public  ActivityItem this[int index]
		{
			get { return (ActivityItem)List[index]; }
		}
	}

}
