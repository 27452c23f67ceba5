/*
 * Runs a resource script, then base.Up with SprocName, which is an expression-bodied property, so
 * every read returns the same literal string.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_24;

[Migration(20120124154654)]
public class M20120124154654_AddSelectOccurrenceIncidentTemplateActionsByTemplateID : AddSprocMigration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAddSelectOccurrenceIncidentTemplateActionsByTemplateID);
        base.Up();
    }

    protected override string SprocName => "SelectOccurrenceIncidentTemplateActionsByTemplateID";
}
