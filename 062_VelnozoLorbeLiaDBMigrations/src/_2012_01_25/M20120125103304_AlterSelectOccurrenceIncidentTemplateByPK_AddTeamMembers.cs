/*
 * Runs one OccurrenceIncidentSprocs resource script as a non-query command, and comes after
 * 20120125100052 because Migrator orders by the attribute's version.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_25;

[Migration(20120125103304)]
public class M20120125103304_AlterSelectOccurrenceIncidentTemplateByPK_AddTeamMembers : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateByPK_AddTeamMembers);
    }

    public override void Down()
    {
    }
}
