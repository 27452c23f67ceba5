/*
 * Runs the stage location action owner select script, then base.Up, and the base class gets the
 * SprocName string exactly as written, ending in ByTemplateID, not the resource's name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_10;

[Migration(20120210142519)]
public class M20120210142519_CreateSelectOccurrenceIncidentTemplateStageLocationActionOwners : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateSelectOccurrenceIncidentTemplateStageLocationActionOwnersByOwnershipID);
        base.Up();
    }

    protected override string SprocName => "SelectOccurrenceIncidentTemplateStageLocationActionOwnersByTemplateID";
}
