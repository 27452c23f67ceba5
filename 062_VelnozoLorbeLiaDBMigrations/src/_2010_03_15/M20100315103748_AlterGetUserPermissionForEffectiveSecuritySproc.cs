/*
 * Sends the Admin resource script for the user permission effective security procedure to the
 * database as one non-query command. Rollback does nothing.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_15
{
    [Migration(20100315103748)]
    public class M20100315103748_AlterGetUserPermissionForEffectiveSecuritySproc : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterGetUserPermissionEffectiveSecuritySprocAddStateDef);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
