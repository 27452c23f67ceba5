/*
 * Runs a resource SQL script and then the AddSprocMigration base Up, which gets the procedure name
 * from the SprocName override.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_19;

/// <summary>
/// Order follows this number, not the folder, so this runs after 20120125135846 and before
/// 20120127110204.
/// </summary>
[Migration(20120125135956)]
public class M20120125135956_AddSelectOccurrenceIncidentTemplateRiskAssessmentsByTemplateID : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAddSelectOccurrenceIncidentTemplateRiskAssessmentsByTemplateID);
        base.Up();
    }

    protected override string SprocName => "SelectOccurrenceIncidentTemplateRiskAssessmentsByTemplateID";
}
