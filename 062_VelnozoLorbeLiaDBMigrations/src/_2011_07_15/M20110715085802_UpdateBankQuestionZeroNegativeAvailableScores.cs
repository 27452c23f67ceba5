/*
 * Runs the Audits resource script that adjusts zero and negative available scores on bank
 * questions. Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_15
{
    [Migration(20110715085802)]
    public class M20110715085802_UpdateBankQuestionZeroNegativeAvailableScores : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateBankQuestionZeroNegativeAvailableScores);
        }

        public override void Down()
        {
        }
    }
}
