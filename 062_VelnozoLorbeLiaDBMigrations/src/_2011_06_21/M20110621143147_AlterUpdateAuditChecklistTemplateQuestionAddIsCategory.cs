/*
 * Runs the Audits resource script SAlterUpdateAuditChecklistTemplateQuestionAddIsCategory as a
 * single command; Down leaves it applied on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621143147)]
    public class M20110621143147_AlterUpdateAuditChecklistTemplateQuestionAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditChecklistTemplateQuestionAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
