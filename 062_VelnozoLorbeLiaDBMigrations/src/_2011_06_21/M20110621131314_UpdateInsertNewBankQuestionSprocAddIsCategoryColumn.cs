/*
 * Runs the Audits script SAlterInsertNewBankQuestionAddIsCategory with ANSI_NULLS OFF.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621131314)]
    public class M20110621131314_UpdateInsertNewBankQuestionSprocAddIsCategoryColumn : Migration
    {
        public override void Up()
        {
            // SQL Server stores this setting with the procedure the script creates or alters; the
            // next line sets it back ON.
            Database.ExecuteNonQuery("SET ANSI_NULLS OFF");
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewBankQuestionAddIsCategory);
            Database.ExecuteNonQuery("SET ANSI_NULLS ON");
        }

        public override void Down()
        {
        }
    }
}
