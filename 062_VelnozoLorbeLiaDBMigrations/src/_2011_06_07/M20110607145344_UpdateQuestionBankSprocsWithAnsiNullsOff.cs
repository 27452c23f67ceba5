/*
 * Runs two question-bank scripts from the Audits resources with ANSI_NULLS switched off around
 * them.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_07
{
    [Migration(20110607145344)]
    public class M20110607145344_UpdateQuestionBankSprocsWithAnsiNullsOff : Migration
    {
        public override void Up()
        {
            // SQL Server stores the session's ANSI_NULLS setting with each procedure created or
            // altered, so the two scripts below run under OFF.
            Database.ExecuteNonQuery("SET ANSI_NULLS OFF");
            Database.ExecuteNonQuery(Resources.Audits.SUpdateInsertNewBankQuestionWithPredefinedResponseData);
            Database.ExecuteNonQuery(Resources.Audits.SUpdateSelectBankQuestionImmediateChildrenByPKWithPredefinedResponseData);
            // Restores the default so later commands in the session run with ANSI_NULLS ON.
            Database.ExecuteNonQuery("SET ANSI_NULLS ON");
        }

        public override void Down()
        {
        }
    }
}
