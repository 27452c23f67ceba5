using Velnozo.SQL.Elements.Terms;

namespace Velnozo.SQL.Commands
{
	/// <summary>
	/// An undoable edit of a query, kept on the command stack.
	/// </summary>
	public abstract class Command
	{
		protected Command(Query query, Action action, object data, string description)
		{
			Query = query;
			Action = action;
			Data = data;
			Description = description;
		}

		public Action Action { get; private set; }

		public object Data { get; protected set; }

		public string Description { get; private set; }

		public Query Query { get; private set; }

		/// <summary>
		/// The SQL text of what the edit acts on, shown after the description.
		/// </summary>
		protected abstract string DataString { get; }

		protected internal abstract void Redo();

		protected internal abstract void Undo();

		public override string ToString()
		{
			return string.Format("{0} {1}", Description, DataString).Trim();
		}
	}
}
