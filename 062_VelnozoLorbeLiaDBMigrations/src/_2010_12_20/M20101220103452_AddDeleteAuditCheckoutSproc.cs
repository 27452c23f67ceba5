/*
 * Creates the DeleteAuditCheckoutByAuditIDAndPersonID procedure from a resource script; migration
 * 20101223134723 grants permission on it and migration 20110110083900 drops it again.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_20
{
    [Migration(20101220103452)]
    public class M20101220103452_AddDeleteAuditCheckoutSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SCreateDeleteAuditCheckoutByAuditIDAndPersonID);
        }

        public override void Down()
        {
        }
    }
}
