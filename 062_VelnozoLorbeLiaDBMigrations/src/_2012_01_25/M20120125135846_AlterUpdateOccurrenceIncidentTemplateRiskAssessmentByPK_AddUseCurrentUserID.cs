/*
 * Runs one OccurrenceIncidentSprocs script as a non-query command, and because it follows
 * 20120125135821, the UseCurrentUserIDAsOwner column is already present when it runs.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_25;

[Migration(20120125135846)]
public class M20120125135846_AlterUpdateOccurrenceIncidentTemplateRiskAssessmentByPK_AddUseCurrentUserID : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterUpdateOccurrenceIncidentRiskAssessmentByTemplateID_AddUseCurrentUserIDColumn);
    }

    public override void Down()
    {
    }
}
