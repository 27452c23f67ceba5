/*
 * Copies existing checklist question score data into the ActualScore column and then clears the
 * original score data, using two Audits resource scripts.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714125612)]
    public class M20110714125612_MigrateAuditChecklistQuestionScoreToActualScore : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(
                Resources.Audits.SMoveAuditChecklistQuestionScoreDataToActualScoreColumn);
            // Clearing must come after the move. Run in the other order, the copy would only pick
            // up the emptied values.
            Database.ExecuteNonQuery(Resources.Audits.SClearAuditChecklistQuestionScoreData);
        }

        public override void Down()
        {
        }
    }
}
