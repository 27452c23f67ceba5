/*
 * Applies all pending migrations from an assembly named at construction to the database given on
 * each call, passing the stored dialect and logger to the Migrator library, which moves the
 * database to its last version.
 */
using System.Reflection;
using Migrator;
using Migrator.Framework;

namespace Velnozo.DatabaseMigrator.Core
{
    public class MigrationController : IMigrationController
    {
        private readonly string mMigrationsAssemblyName;
        private readonly string mProviderDialect;
        private readonly ILogger mLogger;

        public MigrationController(string migrationsAssemblyName,
            string providerDialect,
            ILogger logger)
        {
            mMigrationsAssemblyName = migrationsAssemblyName;
            mLogger = logger;
            mProviderDialect = providerDialect;
        }
        
        public void PerformMigration(string connectionString)
        {
            var migrator = new Migrator.Migrator(
                mProviderDialect,
                connectionString,
                FindMigrationsAssembly(),
                false,
                mLogger);
            migrator.MigrateToLastVersion();
        }

        /// <summary>
        /// The assembly is loaded by name on every call, so a load failure throws from
        /// PerformMigration before any migration starts.
        /// </summary>
        private Assembly FindMigrationsAssembly()
        {
            return Assembly.Load(mMigrationsAssemblyName);
        }
    }
}
