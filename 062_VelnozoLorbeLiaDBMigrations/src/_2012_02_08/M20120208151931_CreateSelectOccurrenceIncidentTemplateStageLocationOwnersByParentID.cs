/*
 * Runs the stage location owner select script from OccurrenceIncidentTemplateOwnershipSprocs, then
 * base.Up with the SprocName string, and it comes after the parent ID columns added by
 * 20120208144543.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_08;

[Migration(20120208151931)]
public class M20120208151931_CreateSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateSelectOccurrenceIncidentTemplateStageLocationOwnersByParentID);
        base.Up();
    }

    protected override string SprocName => "SelectOccurrenceIncidentTemplateStageLocationOwnersByParentID";
}
