/*
 * Runs the Audits resource script SAlterInsertNewAuditChecklistTemplateQuestionAddIsCategory as
 * one command; Down is empty, so a rollback keeps it.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621142712)]
    public class M20110621142712_AlterInsertNewAuditChecklisTemplateQuestionAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewAuditChecklistTemplateQuestionAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
