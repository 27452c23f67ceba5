/*
 * Minimum surface of a business object: its ID, its read-only flag and the collection that holds
 * it.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IBacchusBusinessBase
	{
		int                         ID        { get; }
		bool                        IsReadOnly		{ get;}
		BacchusBusinessCollectionBase     ParentCollection	{ get;}
	}
}
