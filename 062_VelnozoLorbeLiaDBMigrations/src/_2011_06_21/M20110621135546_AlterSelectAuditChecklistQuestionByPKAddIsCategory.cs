/*
 * Runs the Audits resource script SAlterSelectAuditChecklistQuestionByPKAddIsCategory as a single
 * command; Down is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621135546)]
    public class M20110621135546_AlterSelectAuditChecklistQuestionByPKAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditChecklistQuestionByPKAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
