/*
 * Executes the SSelectOccurrenceIncidentByPKIncludeFindingStageID script from the
 * OccurrenceIncidentSprocs resources as one non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_26
{
    [Migration(20100226122223)]
    public class M20100226122223_AlterOccurrenceIncidentByPKSprocForRiskAssessmentStageID : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // The script text lives in the resources, so changing what runs means editing that
            // resource rather than this class.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SSelectOccurrenceIncidentByPKIncludeFindingStageID);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
