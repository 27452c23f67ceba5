/*
 * Runs the InsertNewOccurrenceIncidentTemplateAction resource script, then passes control to
 * AddSprocMigration.Up, which reads the procedure name from the SprocName override.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_24;

[Migration(20120124150559)]
public class M20120124150559_AddInsertNewOccurrenceIncidentTemplateAction : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateAction);
        base.Up();
    }

    protected override string SprocName => "InsertNewOccurrenceIncidentTemplateAction";
}
