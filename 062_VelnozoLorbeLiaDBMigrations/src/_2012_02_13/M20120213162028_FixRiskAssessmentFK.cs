/*
 * Rebuilds the foreign key on
 * xLocationOccurrenceIncidentTemplateRiskAssessmentOwner.RiskAssessmentID so that it references
 * OccurrenceIncidentTemplateRiskAssessment.ID. Down is empty, so a rollback keeps the rebuilt key.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213162028)]
    public class M20120213162028_FixRiskAssessmentFK : Migration
    {
        public override void Up()
        {
            // The drop has to come first because the re-added key reuses the same constraint name.
            Database.RemoveConstraint("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner_RiskAssessment");
            Database.AddForeignKey("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner_RiskAssessment", "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "RiskAssessmentID", "OccurrenceIncidentTemplateRiskAssessment", "ID");
        }

        public override void Down()
        {
           
        }
    }
}
