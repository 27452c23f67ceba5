/*
 * Snapshot states clean, dirty, new and deleted, numbered 0 to 3.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum UpdateSnapshotState
	{
		Clean = 0,
		Dirty = 1,
		New = 2,
		Deleted = 3
	}
}
