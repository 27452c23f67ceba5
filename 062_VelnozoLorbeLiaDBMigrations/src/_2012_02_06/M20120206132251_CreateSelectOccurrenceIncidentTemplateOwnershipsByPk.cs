/*
 * Runs the ownership select script, then base.Up, and the base class gets the SprocName string
 * exactly as written, SelectOccurrenceIncidentTemplateOwnershipsByTemplateID, not the class name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206132251)]
public class M20120206132251_CreateSelectOccurrenceIncidentTemplateOwnershipsByPk : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateSelectOccurrenceIncidentTemplateOwnershipsByPK);
        base.Up();
    }

    protected override string SprocName => "SelectOccurrenceIncidentTemplateOwnershipsByTemplateID";
}
