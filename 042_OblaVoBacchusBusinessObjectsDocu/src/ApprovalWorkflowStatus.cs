/*
 * Three response states, where zero, the enum default, is CannotRespond.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public enum ApprovalWorkflowStatus
	{
		CannotRespond = 0,
		CanRespond = 1,
		HasResponded = 2
	}
}
