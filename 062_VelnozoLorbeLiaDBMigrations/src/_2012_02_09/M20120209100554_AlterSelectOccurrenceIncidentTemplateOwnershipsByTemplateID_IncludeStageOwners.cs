/*
 * Runs one OccurrenceIncidentTemplateOwnershipSprocs script as a non-query command, and it is
 * ordered after the stage location owner migrations of version 20120208.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_09;

[Migration(20120209100554)]
public class M20120209100554_AlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateID_IncludeStageOwners : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterSelectOccurrenceIncidentTemplateOwnershipsByTemplateIDAddStages);
    }

    public override void Down()
    {
    }
}
