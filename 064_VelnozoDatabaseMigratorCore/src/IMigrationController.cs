/*
 * Contract for running database migrations against a given connection string.
 */
namespace Velnozo.DatabaseMigrator.Core
{
    public interface IMigrationController
    {
        void PerformMigration(string connectionString);
    }
}
