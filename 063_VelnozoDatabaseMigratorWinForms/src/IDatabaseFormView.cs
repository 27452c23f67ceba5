/*
 * Defines what the database-selection window exposes to its controller. Connection inputs are read
 * or set through properties, the server and database lists and the Run state are pushed in, and
 * user actions arrive as events.
 */
namespace Velnozo.DatabaseMigrator.WinForms
{
    using System.Collections.Generic;
    using System;

    public interface IDatabaseFormView
    {
        string DatabaseServer { get; set; }
        string DatabaseName { get; set; }
        bool UseWindowsAuthentication { get; set; }
        string LoginUser { get; }
        string LoginPassword { get; }
        void SetDatabaseServers(List<string> databaseServers);
        void SetDatabases(List<string> databaseServers);
        void SetRunEnabledState(bool enabled);
        event EventHandler PerformUpgrade;
        event EventHandler FindServers;
        event EventHandler FindDatabases;
        event EventHandler ConnectionStringUpdate;
        void Show();
    }
}
