/*
 * Creates a link table that ties an incident template stage to a location and a person, using an
 * identity key and three required integer columns.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206090829)]
public class M20120206090829_AddxLocationIncidentTemplateStageOwner : Migration
{
    public override void Up()
    {
        // The table must exist before the foreign keys below can point at its columns, and later
        // migrations make PersonID nullable and drop LocationID.
        Database.AddTable("xLocationOccurrenceIncidentTemplateStageOwner",
                          new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                          new Column("StageID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("LocationID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("PersonID", DbType.Int32, ColumnProperty.NotNull)
            );
        // Each foreign key needs its target table, OccurrenceIncidentTemplateStage, yLocation or
        // Person, to already exist with an ID column.
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageOwner_Stage", "xLocationOccurrenceIncidentTemplateStageOwner", "StageID", "OccurrenceIncidentTemplateStage", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageOwner_Location", "xLocationOccurrenceIncidentTemplateStageOwner", "LocationID", "yLocation", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageOwner_Person", "xLocationOccurrenceIncidentTemplateStageOwner", "PersonID", "Person", "ID");
    }

    public override void Down()
    {
    }
}
