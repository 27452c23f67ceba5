/*
 * Runs the delete-by-key script from OccurrenceIncidentTemplateOwnershipSprocs, then base.Up, so
 * the base class handles the SprocName value only after the script has executed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_08;

[Migration(20120208153824)]
public class M20120208153824_CreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByPK : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateDeleteOccurrenceIncidentTemplateStageLocationOwnerByPK);
        base.Up();
    }

    protected override string SprocName => "DeleteOccurrenceIncidentTemplateStageLocationOwnerByPK";
}
