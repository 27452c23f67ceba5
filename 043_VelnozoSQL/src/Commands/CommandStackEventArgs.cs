/*
 * Carries the Operation that a command-stack event reports; it is set once at construction and
 * read-only afterwards.
 */
using System;

namespace Velnozo.SQL.Commands
{
    public class CommandStackEventArgs : EventArgs
    {
        public CommandStackEventArgs(Operation operation)
        {
            this.Operation = operation;
        }

        public Operation Operation { get; private set; }
    }
}
