using System;
using System.Collections.Generic;

namespace Velnozo.SQL.Commands
{
	/// <summary>
	/// The edits made to the queries of one builder, in order, for undo and redo. Edits that undo
	/// and redo make themselves are not recorded again.
	/// </summary>
	public class CommandStack
	{
		readonly List<Command> mCommands = new List<Command>();
		int mIndex;
		bool mRunning;

		public event EventHandler<CommandStackEventArgs> Changed;

		public bool CanRedo { get { return mIndex < mCommands.Count; } }

		public bool CanUndo { get { return mIndex > 0; } }

		/// <summary>
		/// Records an edit that was just made; edits undone before it can no longer be redone.
		/// </summary>
		public void Add(Command command)
		{
			if (mRunning)
				return;
			mCommands.RemoveRange(mIndex, mCommands.Count - mIndex);
			mCommands.Add(command);
			mIndex++;
			OnChanged(Operation.Do);
		}

		public void Redo()
		{
			if (CanRedo)
				Run(mCommands[mIndex++].Redo, Operation.Redo);
		}

		public void Undo()
		{
			if (CanUndo)
				Run(mCommands[--mIndex].Undo, Operation.Undo);
		}

		private void OnChanged(Operation operation)
		{
			var handler = Changed;
			if (handler != null)
				handler(this, new CommandStackEventArgs(operation));
		}

		private void Run(System.Action step, Operation operation)
		{
			mRunning = true;
			try
			{
				step();
			}
			finally
			{
				mRunning = false;
			}
			OnChanged(operation);
		}
	}
}
