/*
 * Turns the stage, action and risk assessment owner tables into children of parent owner rows: it
 * adds parent ID columns, constrains them, then drops each child's LocationID.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_08;

[Migration(20120208144543)]
public class M20120208144543_AddParentIDToStageActionAndRiskAssessmentOwnerTables : Migration
{
    public override void Up()
    {
        #region Add 'TemplateOwnerID' Column

        // The columns are added before the foreign keys that refer to them, and no ColumnProperty
        // is passed, unlike the NotNull columns first created in these tables.
        Database.AddColumn("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "TemplateOwnerID", DbType.Int32);
        Database.AddColumn("xLocationOccurrenceIncidentTemplateStageOwner", "TemplateOwnerID", DbType.Int32);
        // The action owner table points at a stage owner row, not a template owner row, giving the
        // chain action owner, then stage owner, then template owner.
        Database.AddColumn("xLocationOccurrenceIncidentTemplateStageActionOwner", "TemplateStageOwnerID", DbType.Int32);

        #endregion

        #region Add Foreign Key Constraints

        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner_TemplateOwner", "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "TemplateOwnerID", "xLocationOccurrenceIncidentTemplateOwner", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageOwner_TemplateOwner", "xLocationOccurrenceIncidentTemplateStageOwner", "TemplateOwnerID", "xLocationOccurrenceIncidentTemplateOwner", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageActionOwner_TemplateOwner", "xLocationOccurrenceIncidentTemplateStageActionOwner", "TemplateStageOwnerID", "xLocationOccurrenceIncidentTemplateStageOwner", "ID");

        #endregion

        #region Remove 'LocationID' Column

        // xLocationOccurrenceIncidentTemplateOwner keeps its LocationID, so a child row's location
        // is found by following TemplateOwnerID or TemplateStageOwnerID upward.
        Database.RemoveColumn("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "LocationID");
        Database.RemoveColumn("xLocationOccurrenceIncidentTemplateStageOwner", "LocationID");
        Database.RemoveColumn("xLocationOccurrenceIncidentTemplateStageActionOwner", "LocationID");

        #endregion
    }

    public override void Down()
    {
    }
}
