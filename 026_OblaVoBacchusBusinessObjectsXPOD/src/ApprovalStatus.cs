/*
 * Three approval response states, numbered 0, 1 and 2 by declaration order.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
	[Flags]
	public enum ApprovalStatus
	{
		CannotRespond,
		CanRespond,
		HasResponded
	}
}
