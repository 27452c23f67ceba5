/*
 * Bit flags for audit action subtypes; each value is a distinct power of two, so several combine.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Flags]
	public enum AuditActionSubTypes
	{
		ScheduledStartDateChanged	= 1,
		ScheduledEndDateChanged		= 2,
		ActualStartDateChanged		= 4,
		ActualEndDateChanged		= 8,
		AuditReopen				= 16,
		ClosedSignature			= 32,
		ReportClosedSignature	= 64,
		Closed					= 128,
	}
}
