/*
 * Runs the OccurrenceIncidentSprocs script for the stage workflow select as one non-query command,
 * and this class adds no parameters or transaction handling of its own.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_23;

[Migration(20120123145623)]
public class M20120123145623_AlterSelectOccurrenceIncidentStageWorkflowsByTemplateID : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID_AddStageTypeID);
    }

    public override void Down()
    {
    }
}
