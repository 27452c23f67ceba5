/*
 * Runs one resource script, and its version 20120127110204 sorts after 20120125135956, so it runs
 * later even though it sits in the _2012_01_25 folder.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_25;

[Migration(20120127110204)]
public class M20120127110204_AlterInsertNewOccurrenceIncidentRiskAssessment_AddOwnerCurrentUser : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterInsertNewOccurrenceIncidentTemplateRiskAssessment);
    }

    public override void Down()
    {
    }
}
