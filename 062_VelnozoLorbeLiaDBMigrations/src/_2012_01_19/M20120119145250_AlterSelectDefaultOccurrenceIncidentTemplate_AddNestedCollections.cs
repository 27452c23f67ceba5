/*
 * Runs the SQL script held in an OccurrenceIncidentSprocs resource string as one non-query
 * command, placed in sequence by the version number on its Migration attribute.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_19;

[Migration(20120119145250)]
public class M20120119145250_AlterSelectDefaultOccurrenceIncidentTemplate_AddNestedCollections : Migration
{
    public override void Up()
    {
        Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectDefaultOccurrenceIncidentTemplate_AddNestedCollections);
    }

    public override void Down()
    {
    }
}
