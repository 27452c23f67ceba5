/*
 * Runs the OccurrenceIncidentSprocs classification insert script as one non-query command, and no
 * table or column is changed here.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_08;

[Migration(20120208092351)]
public class M20120208092351_FixInsertNewOccurrenceIncidentTemplateClassificationSproc : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterInsertNewOccurrenceIncidentTemplateClassification_FixTemplateID);
    }

    public override void Down()
    {
    }
}
