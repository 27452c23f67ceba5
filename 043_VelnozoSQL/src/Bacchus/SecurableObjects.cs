namespace Velnozo.SQL.Bacchus
{
	/// <summary>
	/// Securable objects known to the SQL side, valued as the matching SecurableObjectType
	/// (OblaVo.Bacchus.Security.Common) that callers cast them to: a data field is a custom
	/// field (CustomFieldInfo).
	/// </summary>
	public enum SecurableObjects
	{
		DataField = 132
	}
}
