/*
 * Replaces the SelectAuditCheckoutsByAuditID procedure with the Audits update script, after the ID
 * column was added to xAuditPersonCheckout two migrations earlier.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_10
{
    [Migration(20110110090003)]
    public class M20110110090003_UpdateSelectAuditCheckoutProc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SUpdateSelectAuditCheckoutsByAuditIDSproc);
        }

        public override void Down()
        {
        }
    }
}
