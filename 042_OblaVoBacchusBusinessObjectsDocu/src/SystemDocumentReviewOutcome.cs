/*
 * Review outcome of 1 or 2, so the zero default names neither member.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	public enum SystemDocumentReviewOutcome
	{
		NoChange = 1,
		ChangeRequired = 2
	}
}
