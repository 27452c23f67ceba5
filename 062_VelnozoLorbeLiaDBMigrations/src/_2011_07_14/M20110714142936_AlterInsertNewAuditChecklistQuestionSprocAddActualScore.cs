/*
 * Runs the Audits resource script that alters the insert procedure for audit checklist questions.
 * Down leaves it unchanged.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714142936)]
    public class M20110714142936_AlterInsertNewAuditChecklistQuestionSprocAddActualScore : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewAuditChecklistQuestionSprocAddActualScore);
        }

        public override void Down()
        {
        }
    }
}
