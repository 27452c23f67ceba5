/*
 * Base for stored procedure migrations: Up runs the grant-permission statement built from
 * SprocName, and Down runs the drop statement built from the same name.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    public abstract class AddSprocMigration : Migration
    {
        protected abstract string SprocName { get; }

        public override void Up()
        {
            Database.ExecuteNonQuery(MigrationConstants.GetGrantSprocPermissionStatement(SprocName));
        }

        public override void Down()
        {
            Database.ExecuteNonQuery(MigrationConstants.GetDropSprocStatement(SprocName));
        }
    }
}
