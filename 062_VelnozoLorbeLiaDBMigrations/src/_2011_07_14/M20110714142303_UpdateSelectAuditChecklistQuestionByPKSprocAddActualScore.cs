/*
 * Runs the Audits resource script that updates the select-by-key procedure for audit checklist
 * questions. Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714142303)]
    public class M20110714142303_UpdateSelectAuditChecklistQuestionByPKSprocAddActualScore : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateSelectAuditChecklistQuestionByPKSprocAddActualScore);
        }

        public override void Down()
        {
        }
    }
}
