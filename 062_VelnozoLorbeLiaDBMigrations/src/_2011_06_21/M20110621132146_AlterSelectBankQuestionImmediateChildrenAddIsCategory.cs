/*
 * Runs the Audits script SAlterSelectBankQuestionImmediateChildrenAddIsCategory with ANSI_NULLS
 * switched off.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621132146)]
    public class M20110621132146_AlterSelectBankQuestionImmediateChildrenAddIsCategory : Migration
    {
        public override void Up()
        {
            // SQL Server records ANSI_NULLS with each procedure, so the script is created under
            // OFF; the setting is restored to ON afterwards.
            Database.ExecuteNonQuery("SET ANSI_NULLS OFF");
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectBankQuestionImmediateChildrenAddIsCategory);
            Database.ExecuteNonQuery("SET ANSI_NULLS ON");
        }

        public override void Down()
        {
        }
    }
}
