/*
 * Runs the Audits resource script that inserts the checklist review report. Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_02
{
    [Migration(20110802153042)]
    public class M20110802153042_InsertAuditChecklistReviewReport : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditChecklistReviewReport);
        }

        public override void Down()
        {
        }
    }
}
