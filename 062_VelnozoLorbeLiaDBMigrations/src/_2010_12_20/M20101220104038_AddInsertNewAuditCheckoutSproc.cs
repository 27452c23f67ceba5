/*
 * Creates the InsertNewAuditCheckout procedure from a resource script; this has to run before
 * migration 20101223134723 grants permission on it.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_20
{
    [Migration(20101220104038)]
    public class M20101220104038_AddInsertNewAuditCheckoutSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SCreateInsertNewAuditCheckoutSproc);
        }

        public override void Down()
        {
        }
    }
}
