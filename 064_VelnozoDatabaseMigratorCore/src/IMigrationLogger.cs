/*
 * Migrator logger contract that also raises an event per message.
 */
using System;
using Migrator.Framework;

namespace Velnozo.DatabaseMigrator.Core
{
    public interface IMigrationLogger : ILogger
    {
        event EventHandler<LogMessageEventArgs> MigrationMessageLogged;
    }
}
