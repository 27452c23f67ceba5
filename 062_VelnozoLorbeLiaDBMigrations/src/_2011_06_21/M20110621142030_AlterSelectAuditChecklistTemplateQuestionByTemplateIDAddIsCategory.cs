/*
 * Runs the Audits resource script
 * SAlterSelectAuditChecklistTemplateQuestionsByTemplateIDAddIsCategory as one command; Down is
 * empty, so a rollback keeps it.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621142030)]
    public class M20110621142030_AlterSelectAuditChecklistTemplateQuestionByTemplateIDAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditChecklistTemplateQuestionsByTemplateIDAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
