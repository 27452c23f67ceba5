/*
 * Runs the Audits resource script that alters the update-by-key procedure. Down makes no change.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714143435)]
    public class M20110714143435_AlterUpdateAuditChecklistQuestionByPKSprocAddActualScore : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditChecklistQuestionByPKAddActualScore);
        }

        public override void Down()
        {
        }
    }
}
