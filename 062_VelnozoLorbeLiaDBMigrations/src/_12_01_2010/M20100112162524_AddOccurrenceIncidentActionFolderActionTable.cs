/*
 * Creates the link table xOccurrenceIncidentActionFolderAction, which joins folders to actions:
 * both columns together form the primary key, each has its own index, and each has a foreign key
 * to its parent table's ID; Down removes the table.
 */
namespace Velnozo.LorbeLia.DBMigrations._12_01_2010
{
    using System.Data;

    using Migrator.Framework;

    [Migration(20100112162524)]
    public class M20100112162524_AddOccurrenceIncidentActionFolderActionTable : Migration
    {
        public override void Up()
        {
            Database.AddTable(
                "xOccurrenceIncidentActionFolderAction",
                new Column("OccurrenceIncidentActionFolderID", DbType.Int32, ColumnProperty.PrimaryKey),
                new Column("OccurrenceIncidentActionID", DbType.Int32, ColumnProperty.PrimaryKey));
           
            Database.ExecuteNonQuery("CREATE INDEX OccurrenceIncidentAtion ON xOccurrenceIncidentActionFolderAction (OccurrenceIncidentActionID)");

            Database.ExecuteNonQuery("CREATE INDEX OccurrenceIncidentActionFolder ON xOccurrenceIncidentActionFolderAction (OccurrenceIncidentActionFolderID)");            

            // OccurrenceIncidentActionFolder is created by an earlier-numbered migration, so this
            // migration must run after it.
            Database.AddForeignKey("OccurrenceIncidentActionFolder_OccurrenceIncidentActionFolderAction", "xOccurrenceIncidentActionFolderAction", "OccurrenceIncidentActionFolderID", "OccurrenceIncidentActionFolder", "ID");

            Database.AddForeignKey("OccurrenceIncidentAction_OccurrenceIncidentActionFolderAction", "xOccurrenceIncidentActionFolderAction", "OccurrenceIncidentActionID", "OccurrenceIncidentAction", "ID");             
        }

        public override void Down()
        {
            Database.RemoveTable("xOccurrenceIncidentActionFolderAction");
        }
    }
}
