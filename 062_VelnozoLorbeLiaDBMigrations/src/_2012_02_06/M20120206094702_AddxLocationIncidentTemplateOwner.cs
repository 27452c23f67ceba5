/*
 * Creates the template-level owner table, which links a template to a location and a person
 * through an identity key and three required integers.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206094702)]
public class M20120206094702_AddxLocationIncidentTemplateOwner : Migration
{
    public override void Up()
    {
        // This table sits at the top of the owner chain, because 20120208144543 points the stage
        // and risk assessment owner tables at its ID and keeps LocationID only here.
        Database.AddTable("xLocationOccurrenceIncidentTemplateOwner",
                          new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                          new Column("TemplateID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("LocationID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("PersonID", DbType.Int32, ColumnProperty.NotNull)
            );
        // TemplateID must match an existing OccurrenceIncidentTemplate.ID, so templates must be
        // created before their owner rows.
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateOwner_Template", "xLocationOccurrenceIncidentTemplateOwner", "TemplateID", "OccurrenceIncidentTemplate", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateOwner_Location", "xLocationOccurrenceIncidentTemplateOwner", "LocationID", "yLocation", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateOwner_Person", "xLocationOccurrenceIncidentTemplateOwner", "PersonID", "Person", "ID");
    }

    public override void Down()
    {
    }
}
