/*
 * Runs the stage location owner insert script as one non-query command, then AddSprocMigration.Up,
 * which gets InsertNewOccurrenceIncidentTemplateStageLocationOwner through the SprocName override.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_08;

[Migration(20120208152155)]
public class M20120208152155_CreateInsertNewOccurrenceIncidentTemplateStageLocationOwner : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateInsertNewOccurrenceIncidentTemplateStageLocationOwner);
        base.Up();
    }

    protected override string SprocName => "InsertNewOccurrenceIncidentTemplateStageLocationOwner";
}
