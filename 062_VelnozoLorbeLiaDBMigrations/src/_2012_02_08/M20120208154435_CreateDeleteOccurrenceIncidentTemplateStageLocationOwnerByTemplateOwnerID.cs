/*
 * Runs the delete-by-TemplateOwnerID script, then base.Up, and the TemplateOwnerID column it is
 * named after was added by the earlier version 20120208144543.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_08;

[Migration(20120208154435)]
public class M20120208154435_CreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByTemplateOwnerID : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByTemplateOwnerID);
        base.Up();
    }

    protected override string SprocName => "DeleteOccurrenceIncidentTemplateStageLocationOwnerByTemplateOwnerID";
}
