/*
 * Runs the Admin resource SQL for the dynamic role permission effective security procedure as a
 * single non-query command during Up. Down leaves the database unchanged.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_15
{
    [Migration(20100315104139)]
    public class M20100315104139_AlterGetDynamicRolePermissionEffectiveSecuritySproc : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterGetDynamicRolePermissionEffectiveSecuritySprocAddStateDef);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
