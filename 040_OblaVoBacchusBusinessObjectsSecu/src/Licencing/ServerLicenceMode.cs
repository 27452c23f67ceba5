/*
 * Serializable licence server mode, either Shared or Allocated.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing
{
	[Serializable]
	public enum ServerLicenceMode
	{
		/// <summary>
		/// Shared has value 0, the value of an unset field.
		/// </summary>
		Shared,
		Allocated
	}
}
