/*
 * Status codes for closing an audit, where 0 allows it and 1 to 4 each block it.
 */
namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    public enum AuditCloseAcceptStatus
    {
        CanCloseAccept = 0,
        NoSchedule = 1,
        NoPerformed = 2,
        FindingsNotClosed = 3,
        ReportNotAccepted = 4,
    }
}
