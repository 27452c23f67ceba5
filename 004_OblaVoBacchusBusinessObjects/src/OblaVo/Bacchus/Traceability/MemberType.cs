namespace OblaVo.Bacchus.Traceability
{
	/// <summary>
	/// Sub-type flags of an audit log entry that say what kind of member was changed.
	/// </summary>
	public enum MemberType
	{
		ListItem = 1
	}
}
