/*
 * Grants permission on DeleteAuditCheckoutByID with the shared MigrationConstants statement; it
 * runs after 20110110083929 because migrations apply in version order.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_11
{
    [Migration(20110111105418)]
    public class M20110111105418_ApplyPermissionForDeleteAuditCheckoutByIDSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(MigrationConstants.GetGrantSprocPermissionStatement("DeleteAuditCheckoutByID"));
        }

        public override void Down()
        {
        }
    }
}
