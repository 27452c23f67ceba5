/*
 * Creates the SelectAuditCheckoutsByAuditID procedure from an Audits resource script; migration
 * 20101223134723 later grants permission on it by that exact name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_20
{
    [Migration(20101220101053)]
    public class M20101220101053_AddSelectAuditCheckoutSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SCreateSelectAuditCheckoutsByAuditIDSproc);
        }

        public override void Down()
        {
        }
    }
}
