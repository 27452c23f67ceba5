/*
 * Runs the Audits script SAlterUpdateBankQuestionToUseIsCategoryParameter with ANSI_NULLS OFF.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_22
{
    [Migration(20110622114241)]
    public class M20110622114241_AlterUpdateBankQuestionToUseIsCategoryParameter : Migration
    {
        public override void Up()
        {
            // The setting is saved with the altered procedure, so it must be OFF before the script
            // runs and set back ON right after.
            Database.ExecuteNonQuery("SET ANSI_NULLS OFF");
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateBankQuestionToUseIsCategoryParameter);
            Database.ExecuteNonQuery("SET ANSI_NULLS ON");
        }

        public override void Down()
        {
        }
    }
}
