/*
 * Runs the resource script first and base.Up second, so the base class gets
 * UpdateOccurrenceIncidentTemplateStageTeamMember through SprocName only after the script has
 * executed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_25;

[Migration(20120125100052)]
public class M20120125100052_AddUpdateOccurrenceIncidentTemplateStageTeamMember : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAddUpdateOccurrenceIncidentTemplateStageTeamMember);
        base.Up();
    }

    protected override string SprocName => "UpdateOccurrenceIncidentTemplateStageTeamMember";
}
