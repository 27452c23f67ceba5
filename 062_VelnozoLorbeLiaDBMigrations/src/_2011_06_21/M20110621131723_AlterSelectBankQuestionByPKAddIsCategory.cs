/*
 * Runs the Audits resource script SAlterSelectBankQuestionByPKAddIsCategory as one command; Down
 * does nothing on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621131723)]
    public class M20110621131723_AlterSelectBankQuestionByPKAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectBankQuestionByPKAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
