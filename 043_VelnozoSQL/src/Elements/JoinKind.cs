namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// Inner is the value 0, so an unset join kind is treated as an inner join.
	/// </summary>
	public enum JoinKind
	{
		Inner,
		Left,
		Right,
		Full
	}
}
