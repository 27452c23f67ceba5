/*
 * Runs the Audits resource script SAlterInsertNewAuditChecklistTemplateQuestionCorrectTableName as
 * one command; Down is empty, so a rollback keeps it.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_22
{
    [Migration(20110622135446)]
    public class M20110622135446_AlterInsertNewAuditChecklistTemplateQuestionCorrectTableName : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewAuditChecklistTemplateQuestionCorrectTableName);
        }

        public override void Down()
        {
        }
    }
}
