using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_21
{
    [Migration(20101221094105)]
    public class M20101221094105_AlterSelectAuditUpdateDataSproc : Migration
    {
        public override void Up()
        {
            // This redefines the audit update-data select so it also returns the checkout rows.
            Database.ExecuteNonQuery(Audits.SAlterSelectAuditUpdateDataSprocAddAuditCheckouts);
        }

        public override void Down()
        {
        }
    }
}
