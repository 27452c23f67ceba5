/*
 * Contract for objects that expose one read-only integer UniqueObjectID.
 */
namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoFolderRelatedObject
	{
		int UniqueObjectID { get; }
	}
}
