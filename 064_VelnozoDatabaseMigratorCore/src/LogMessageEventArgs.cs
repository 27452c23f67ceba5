/*
 * Event data carrying one log message's text to event subscribers.
 */
using System;

namespace Velnozo.DatabaseMigrator.Core
{
    public class LogMessageEventArgs : EventArgs
    {
        public string LogMessage { get; set; }
    }
}
