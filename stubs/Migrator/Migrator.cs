// Stands in for Migrator.NET's Migrator class: loads the [Migration] classes of an assembly, orders them
// by version and applies, each in its own transaction, those the database's SchemaInfo lacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Migrator.Framework;
using Migrator.Providers.SqlServer;

namespace Migrator
{
    public class Migrator
    {
        private readonly SqlServerTransformationProvider mProvider;
        private readonly ILogger mLogger;
        private readonly SortedList<long, Type> mMigrations = new SortedList<long, Type>();

        public Migrator(string provider, string connectionString, Assembly migrationAssembly, bool trace, ILogger logger)
        {
            // Only "SqlServer2005" is accepted here; Migrator.NET also creates providers for other
            // names, such as "SqlServer" and "MySql".
            if (provider != "SqlServer2005")
                throw new ArgumentException("Unknown migration provider: " + provider, "provider");
            mProvider = new SqlServerTransformationProvider(connectionString) { Logger = logger };
            mLogger = logger;

            foreach (var type in migrationAssembly.GetExportedTypes().Where(t => !t.IsAbstract && typeof(Migration).IsAssignableFrom(t)))
            {
                var attribute = (MigrationAttribute) Attribute.GetCustomAttribute(type, typeof(MigrationAttribute));
                if (attribute == null)
                    continue;
                if (mMigrations.ContainsKey(attribute.Version))
                    throw new InvalidOperationException(string.Format("Migration version {0} is used by both {1} and {2}.",
                        attribute.Version, mMigrations[attribute.Version].Name, type.Name));
                mMigrations.Add(attribute.Version, type);
                if (trace)
                    mLogger.Trace("Loaded migration {0}: {1}", attribute.Version, type.Name);
            }
        }

        public void MigrateToLastVersion()
        {
            var applied = mProvider.AppliedMigrations;
            var target = mMigrations.Count == 0 ? 0 : mMigrations.Keys[mMigrations.Count - 1];
            mLogger.Started(new List<long>(applied), target);
            foreach (var pair in mMigrations.Where(p => !applied.Contains(p.Key)).ToList())
            {
                var migration = (Migration) Activator.CreateInstance(pair.Value);
                migration.Database = mProvider;
                mProvider.BeginTransaction();
                try
                {
                    mLogger.MigrateUp(pair.Key, pair.Value.Name);
                    migration.Up();
                    mProvider.MigrationApplied(pair.Key);
                    mProvider.Commit();
                }
                catch (Exception ex)
                {
                    mLogger.Exception(pair.Key, pair.Value.Name, ex);
                    mLogger.RollingBack(applied.Count == 0 ? 0 : applied.Max());
                    mProvider.Rollback();
                    throw;
                }
            }
            mLogger.Finished(new List<long>(applied), target);
        }
    }
}
