/*
 * Runs the Audits resource script SAlterUpdateAuditChecklistQuestionAddIsCategory as a single
 * command; Down leaves it applied on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621140459)]
    public class M20110621140459_AlterUpdateAuditChecklistQuestionAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditChecklistQuestionAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
