/*
 * Runs the Audits resource script that adjusts zero and negative available scores on template
 * questions. Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_15
{
    [Migration(20110715090032)]
    public class M20110715090032_UpdateChecklistTemplateQuestionZeroNegativeScores : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateTemplateQuestionZeroNegativeAvailableScores);
        }

        public override void Down()
        {
        }
    }
}
