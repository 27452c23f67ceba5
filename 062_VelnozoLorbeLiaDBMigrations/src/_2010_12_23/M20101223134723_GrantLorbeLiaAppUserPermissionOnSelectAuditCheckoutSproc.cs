/*
 * Grants permission on the three audit checkout procedures, building each statement with
 * MigrationConstants from the procedure name.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_23
{
    [Migration(20101223134723)]
    public class M20101223134723_GrantLorbeLiaAppUserPermissionOnSelectAuditCheckoutSproc : Migration
    {
        public override void Up()
        {
            // Each name must match a procedure created by an earlier migration, because a grant on
            // a missing object fails.
            Database.ExecuteNonQuery(MigrationConstants.GetGrantSprocPermissionStatement("InsertNewAuditCheckout"));
            Database.ExecuteNonQuery(MigrationConstants.GetGrantSprocPermissionStatement("SelectAuditCheckoutsByAuditID"));
            Database.ExecuteNonQuery(MigrationConstants.GetGrantSprocPermissionStatement("DeleteAuditCheckoutByAuditIDAndPersonID"));
        }

        public override void Down()
        {
        }
    }
}
