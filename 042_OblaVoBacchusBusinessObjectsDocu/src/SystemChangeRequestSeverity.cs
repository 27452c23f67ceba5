/*
 * Severity ranked Low to High as 1 to 3, where zero names none.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	public enum SystemChangeRequestSeverity
	{
		Low = 1,
		Normal = 2,
		High = 3
	}
}
