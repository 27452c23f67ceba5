/*
 * Untyped CollectionBase list with a typed add method for FieldEditInfo objects; the add method
 * makes no null or duplicate checks.
 */
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.CommonTypes
{
	public class GroupEditFieldList : CollectionBase
	{
		#region Constructors
		public GroupEditFieldList()
			: base()
		{
		}
		#endregion

		public void AddFieldEditInfo(FieldEditInfo fieldEditInfo)
		{
			this.List.Add(fieldEditInfo);
		}
	}
}
