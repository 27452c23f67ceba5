using System;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
    /// <summary>
    /// Visibility targets for data fields
    /// </summary>
	[Flags]
	public enum VisibilityTargets
	{
		AuditLog = 1,
		Reports  = 2
	}
}
