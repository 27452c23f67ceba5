/*
 * Copy kinds numbered from one, so the zero default names neither.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	public enum CopyType
	{
		Electronic = 1,
		PrintedCopy = 2
	}
}
