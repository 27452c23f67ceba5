/*
 * Creates a link table that ties an incident template action to a location and a person, using an
 * identity key and three required integer columns.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206091305)]
public class M20120206091305_AddxLocationOccurrenceIncidentTemplateActionOwner : Migration
{
    public override void Up()
    {
        // Later migrations change this table under exactly this name, adding TemplateStageOwnerID
        // and removing LocationID, so search for it by this string rather than by the class name.
        Database.AddTable("xLocationOccurrenceIncidentTemplateStageActionOwner",
                          new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                          new Column("ActionID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("LocationID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("PersonID", DbType.Int32, ColumnProperty.NotNull)
            );
        // The constraint target OccurrenceIncidentTemplateAction must already exist with an ID
        // column when this migration runs.
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageActionOwner_Action", "xLocationOccurrenceIncidentTemplateStageActionOwner", "ActionID", "OccurrenceIncidentTemplateAction", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageActionOwner_Location", "xLocationOccurrenceIncidentTemplateStageActionOwner", "LocationID", "yLocation", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateStageActionOwner_Person", "xLocationOccurrenceIncidentTemplateStageActionOwner", "PersonID", "Person", "ID");
    }

    public override void Down()
    {
    }
}
