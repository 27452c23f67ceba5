/*
 * Runs the Audits resource script that updates the select-by-checklist-ID procedure for checklist
 * questions. Down leaves the change in place.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714141840)]
    public class M20110714141840_UpdateSelectAuditChecklistQuestionByChecklistIDSprocAddActualScore : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateSelectAuditChecklistQuestionByChecklistIDSprocAddActualScore);
        }

        public override void Down()
        {
        }
    }
}
