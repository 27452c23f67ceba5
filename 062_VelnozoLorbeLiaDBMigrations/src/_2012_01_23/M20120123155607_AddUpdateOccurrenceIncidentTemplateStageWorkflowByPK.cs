/*
 * Runs the resource script and then calls base.Up, so anything the base class does with the
 * SprocName value happens after the script has executed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_23;

[Migration(20120123155607)]
public class M20120123155607_AddUpdateOccurrenceIncidentTemplateStageWorkflowByPK : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAddUpdateOccurrenceIncidentTemplateStageWorkflowByPK);
        base.Up();
    }

    protected override string SprocName => "UpdateOccurrenceIncidentTemplateStageWorkflowByPK";
}
