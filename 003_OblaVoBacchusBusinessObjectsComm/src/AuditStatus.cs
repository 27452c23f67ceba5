namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Indicates the status of an audit.
	/// </summary>
	public enum AuditStatus
	{
		/// <summary>
		/// The values start at one, so zero is not a valid status.
		/// </summary>
		Scheduled = 1,
		ScheduledConfirmed = 2,
		Performed = 3,
		ReportComplete = 4,
		FindingsComplete = 5,
		Closed = 6,
		// The names the audits part uses: an audit not yet confirmed is NotScheduled (Scheduled),
		// and the list bounds NotInitiated and Cancelled lie outside the six statuses.
		NotInitiated = 0,
		NotScheduled = 1,
		ReportAccepted = 4,
		FindingsCompleted = 5,
		Cancelled = 7,
	}
}
