/*
 * Read-only identity of an assignable item: numeric ID, name and description.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IAssignedItem
	{
		int      ID           { get; }
		string   Name         { get; }
		string   Description  { get; }
	}
}
