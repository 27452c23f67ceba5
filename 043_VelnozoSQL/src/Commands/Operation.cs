namespace Velnozo.SQL.Commands
{
	/// <summary>
	/// What the command stack just did: recorded a new command, undid one or redid one.
	/// </summary>
	public enum Operation
	{
		Do,
		Undo,
		Redo
	}
}
