/*
 * Executes the SSelectOccurrenceIncidentRiskAssessmentByIncidentID resource script once as a
 * non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_26
{
    [Migration(20100226122256)]
    public class M20100226122256_AddFindingStageIDToRiskAssessmentFetchSproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after 20100226122223, the incident-by-PK script migration, because its version
            // number is larger.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SSelectOccurrenceIncidentRiskAssessmentByIncidentID);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
