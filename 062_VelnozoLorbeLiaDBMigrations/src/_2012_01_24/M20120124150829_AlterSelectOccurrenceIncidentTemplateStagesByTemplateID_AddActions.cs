/*
 * Runs one OccurrenceIncidentSprocs script as a non-query command, and version 20120124150829
 * places it after the action insert migration 20120124150559.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_24;

[Migration(20120124150829)]
public class M20120124150829_AlterSelectOccurrenceIncidentTemplateStagesByTemplateID_AddActions : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateStagesByTemplateID_addActions);
    }

    public override void Down()
    {
    }
}
