/*
 * Exposes a single unique object ID for objects related to folders.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IFolderRelatedObject
	{
		int UniqueObjectID { get; }
	}
}
