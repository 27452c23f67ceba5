/*
 * Runs one OccurrenceIncidentSprocs resource script as a non-query command, and comes after
 * 20120119145250 because its version number is higher.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_19;

[Migration(20120119154411)]
public class M20120119154411_AlterSelectOccurrenceIncidentTemplateStagesByTemplateID_AddIDColumn : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateStagesByTemplateID_AddIDColumn);
    }

    public override void Down()
    {
    }
}
