namespace Velnozo.SQL.Commands
{
	/// <summary>
	/// The kind of edit a QueryCommand records.
	/// </summary>
	public enum Action
	{
		AddElement,
		RemoveElement,
		AddJoin,
		RemoveJoin,
		EditCondition
	}
}
