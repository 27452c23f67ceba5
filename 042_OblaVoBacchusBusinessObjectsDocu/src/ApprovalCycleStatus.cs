/*
 * Approval cycle states numbered from one, so the default zero names none.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public enum ApprovalCycleStatus
    {
        Unsubmitted = 1,
        Submitted = 2,
        Stopped = 3,
        Completed = 4
    }
}
