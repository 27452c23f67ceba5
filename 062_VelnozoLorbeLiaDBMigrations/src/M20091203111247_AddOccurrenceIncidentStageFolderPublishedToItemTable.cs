/*
 * Creates the table that records who a stage folder is published to, with one row per folder and
 * person or group. It has an identity key, an index per foreign key column, and foreign keys to
 * the folder, Person and Group tables. Down drops the table, and its constraints go with it.
 */
using System;
using Migrator.Framework;
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203111247)]
    public class M20091203111247_AddOccurrenceIncidentStageFolderPublishedToItemTable : Migration
    {
        public override void Up()
        {
            // The folder, person and group columns are all nullable, so a row can reference a
            // person, a group, or both.
            Database.AddTable("OccurrenceIncidentStageFolderPublishedToItem",
                new Column("ID", DbType.Int32, ColumnProperty.Identity),
                new Column("OccurrenceIncidentStageFolderID", DbType.Int32),
                new Column("PersonID", DbType.Int32),
                new Column("GroupID", DbType.Int32));

            Database.AddPrimaryKey("PK_OccurrenceIncidentStageFolderPublishedToItem", "OccurrenceIncidentStageFolderPublishedToItem", "ID");
            Database.ExecuteNonQuery("CREATE INDEX OccurrenceIncidentStageFolder ON OccurrenceIncidentStageFolderPublishedToItem (OccurrenceIncidentStageFolderID)");
            Database.ExecuteNonQuery("CREATE INDEX Person ON OccurrenceIncidentStageFolderPublishedToItem (PersonID)");
            // Group is bracketed because GROUP is a reserved word in T-SQL. The foreign key target
            // below needs the same quoting.
            Database.ExecuteNonQuery("CREATE INDEX [Group] ON OccurrenceIncidentStageFolderPublishedToItem (GroupID)");
            Database.AddForeignKey("OccurrenceIncidentStageFolder_OccurrenceIncidentStageFolderPublishedItemID", "OccurrenceIncidentStageFolderPublishedToItem", "OccurrenceIncidentStageFolderID", "OccurrenceIncidentStageFolder", "ID");
            Database.AddForeignKey("Person_OccurrenceIncidentStageFolderPublishedToItem", "OccurrenceIncidentStageFolderPublishedToItem", "PersonID", "Person", "ID");
            Database.AddForeignKey("Group_OccurrenceIncidentStageFolderPublishedToItem", "OccurrenceIncidentStageFolderPublishedToItem", "GroupID", "[Group]", "ID");
        }

        public override void Down()
        {
            Database.RemoveTable("OccurrenceIncidentStageFolderPublishedToItem");
        }
    }
}
