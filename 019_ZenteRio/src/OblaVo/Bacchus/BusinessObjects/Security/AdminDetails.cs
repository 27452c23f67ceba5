using System;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// The administrator details of a database as the application server hands them over
	/// (GetAdminDetails, GetAdminDetailList keyed by connection); its callers only pass them on.
	/// </summary>
	[Serializable]
	public class AdminDetails
	{
	}
}
