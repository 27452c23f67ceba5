/*
 * Runs two OccurrenceIncidentSprocs scripts in a fixed order, first the select classification
 * script and then the delete classification script, each as its own non-query command.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_10;

[Migration(20120210103751)]
public class M20120210103751_FixTemplateClassificationSprocs : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectOccurrenceIncidentTemplateClassification_FixUpgrade);
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterDeleteOccurrenceIncidentTemplateClassification_FixUpgrade);
    }

    public override void Down()
    {
    }
}
