/*
 * Runs a single OccurrenceIncidentSprocs resource script as a non-query command, with its order
 * taken only from version 20120201104039 on the Migration attribute.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_01;

[Migration(20120201104039)]
public class M20120201104039_AlterSelectOccurrenceIncidentTemplateStageTeamMembersByTemplateID : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidenTemplateStageTeamMembersByTemplateStageIDReplace);
    }

    public override void Down()
    {
    }
}
