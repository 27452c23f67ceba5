/*
 * Creates OccurrenceIncidentActionFolderPublishedToItem, whose rows link a folder to a person
 * column and a group column: an identity ID primary key, one index per link column, and foreign
 * keys to the folder, Person and Group tables; Down removes the table.
 */
namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
    using System.Data;

    using Migrator.Framework;

    [Migration(20100113085308)]
    public class M20100113085308_AddOccurrenceIncidentActionFolderPublishedToItemTable : Migration
    {
        public override void Up()
        {
            // None of the three link columns is marked NotNull.
            Database.AddTable("OccurrenceIncidentActionFolderPublishedToItem",
                new Column("ID", DbType.Int32, ColumnProperty.Identity),
                new Column("OccurrenceIncidentActionFolderID", DbType.Int32),
                new Column("PersonID", DbType.Int32),
                new Column("GroupID", DbType.Int32));

            Database.AddPrimaryKey("PK_OccurrenceIncidentActionFolderPublishedToItem", "OccurrenceIncidentActionFolderPublishedToItem", "ID");

            Database.ExecuteNonQuery("CREATE INDEX OccurrenceIncidentActionFolder ON OccurrenceIncidentActionFolderPublishedToItem (OccurrenceIncidentActionFolderID)");

            Database.ExecuteNonQuery("CREATE INDEX Person ON OccurrenceIncidentActionFolderPublishedToItem (PersonID)");

            // Group is bracketed here and in the foreign key below because GROUP is a reserved
            // word in SQL.
            Database.ExecuteNonQuery("CREATE INDEX [Group] ON OccurrenceIncidentActionFolderPublishedToItem (GroupID)");

            // This foreign key needs OccurrenceIncidentActionFolder from an earlier-numbered
            // migration, so the migration order matters.
            Database.AddForeignKey("OccurrenceIncidentStageFolder_OccurrenceIncidentActionFolderPublishedToItemID", "OccurrenceIncidentActionFolderPublishedToItem", "OccurrenceIncidentActionFolderID", "OccurrenceIncidentActionFolder", "ID");

            Database.AddForeignKey("Person_OccurrenceIncidentActionFolderPublishedToItem", "OccurrenceIncidentActionFolderPublishedToItem", "PersonID", "Person", "ID");

            Database.AddForeignKey("Group_OccurrenceIncidentActionFolderPublishedToItem", "OccurrenceIncidentActionFolderPublishedToItem", "GroupID", "[Group]", "ID");
        }

        public override void Down()
        {
            Database.RemoveTable("OccurrenceIncidentActionFolderPublishedToItem");
        }
    }
}
