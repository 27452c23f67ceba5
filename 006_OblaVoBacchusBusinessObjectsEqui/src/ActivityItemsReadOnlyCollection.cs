/*
 * Wraps an ActivityItemsCollection in a read-only bindable view, adding typed access by index and
 * a lookup by ID.
 */
using OblaVo.CommonStructures;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	public class ActivityItemsReadOnlyCollection: BindableReadOnlyCollection
	{
		public ActivityItemsReadOnlyCollection(ActivityItemsCollection list): base(list)
		{}

		#region Public Methods

		public  ActivityItem this[int index]
		{
			get { return List[index] as ActivityItem; }
		}
		
		/// <summary>
		/// Scans items in list order and returns the first with a matching ID, or null if none
		/// matches or the list is empty.
		/// </summary>
		public ActivityItem ItemByID(int id)
		{
			foreach (ActivityItem item in List)
				if (item.ID == id)
					return item;
			return null;
		}
		
		#endregion
	}
}
