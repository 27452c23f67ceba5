/*
 * Runs the stage location owner update script, then base.Up, which gets
 * UpdateOccurrenceIncidentTemplateStageLocationOwnerByPK through SprocName after the script has
 * executed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_09;

[Migration(20120209132541)]
public class M20120209132541_CreateUpdateOccurrenceIncidentTemplateStageLocationOwnerByPK : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateUpdateOccurrenceIncidentTemplateStageLocationOwnerByPK);
        base.Up();
    }

    protected override string SprocName => "UpdateOccurrenceIncidentTemplateStageLocationOwnerByPK";
}
