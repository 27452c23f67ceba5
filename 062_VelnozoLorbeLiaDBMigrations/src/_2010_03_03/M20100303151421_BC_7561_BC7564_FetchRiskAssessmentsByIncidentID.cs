/*
 * Executes one OccurrenceIncidentSprocs script, the risk-assessments-by-incident-ID fetch, as a
 * non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303151421)]
    public class M20100303151421_BC_7561_BC7564_FetchRiskAssessmentsByIncidentID : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after 20100303151246 and before 20100303152936, following their version
            // numbers.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.BC7561_BC7564_FetchRiskAssessmentsByIncidentID);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
