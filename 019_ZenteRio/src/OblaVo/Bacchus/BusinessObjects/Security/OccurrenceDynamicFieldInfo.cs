using System;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// One dynamic occurrence field as the application server lists them for a connection
	/// (GetDynamicFields); no caller reads its members.
	/// </summary>
	[Serializable]
	public class OccurrenceDynamicFieldInfo
	{
	}
}
