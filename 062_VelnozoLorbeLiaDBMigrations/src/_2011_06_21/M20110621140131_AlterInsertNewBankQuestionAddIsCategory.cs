/*
 * Runs the Audits resource script SAlterInsertNewAuditChecklistQuestionAddIsCategory as one
 * command; Down does nothing.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621140131)]
    public class M20110621140131_AlterInsertNewBankQuestionAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewAuditChecklistQuestionAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
