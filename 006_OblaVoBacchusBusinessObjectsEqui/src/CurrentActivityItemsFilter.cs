/*
 * Filter predicate for activity items, used by the filtered activity item list.
 */
using OblaVo.CommonStructures;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	internal class CurrentActivityItemsFilter: FilterComparerBase
	{
		public CurrentActivityItemsFilter():base("", true)
		{ }

        public override bool Compare(object obj)
        {
			ActivityItem item = obj as ActivityItem;

			// Keeps unperformed items and the one item its definition records as last performed;
			// null or non-item objects are rejected.
			return  (item != null) && (!item.Performed || (item.Definition.LastPerformedActivityItem == item));
        }
	}
}
