/*
 * Runs the Audits resource script SAlterSelectAuditChecklistTemplateQuestionByPKAddIsCategory as
 * one command; Down is empty, so a rollback keeps it.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621142340)]
    public class M20110621142340_AlterSelectAuditChecklistTempllateQuestionByPKAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditChecklistTemplateQuestionByPKAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
