/*
 * Contract for listing servers and databases and checking a database's schema version.
 */
using System.Collections.Generic;

namespace Velnozo.DatabaseMigrator.Core
{
    public interface IServerDatabaseFinder
    {
        List<string> GetAvailableServers();
        List<string> GetDatabases(string connectionString);
        void ValidateDatabaseVersion(string connectionString);
        
    }
}
