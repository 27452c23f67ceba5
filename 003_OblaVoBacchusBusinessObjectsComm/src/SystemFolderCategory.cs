/*
 * Folder category values; only UnCategorised, with value 1, is defined.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public enum SystemFolderCategory
	{
		UnCategorised = 1
	}
}
