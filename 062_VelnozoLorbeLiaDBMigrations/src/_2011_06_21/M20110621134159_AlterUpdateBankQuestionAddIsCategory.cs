/*
 * Runs the Audits script SAlterUpdateBankQuestionAddIsCategory with ANSI_NULLS OFF.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621134159)]
    public class M20110621134159_AlterUpdateBankQuestionAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("SET ANSI_NULLS OFF");
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateBankQuestionAddIsCategory);
            Database.ExecuteNonQuery("SET ANSI_NULLS ON");
        }

        public override void Down()
        {
        }
    }
}
