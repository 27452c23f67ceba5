/*
 * Creates the OccurrenceIncidentActionFolder table with an identity ID primary key, a ROWVERSION
 * Version column, indexes on FolderCategoryID and CreatedByPersonID, and foreign keys to
 * zFolderCategory and Person; Down removes the table.
 */
namespace Velnozo.LorbeLia.DBMigrations._12_01_2010
{
    using System.Data;

    using Migrator.Framework;

    [Migration(20100112162055)]
    public class M20100112162055_AddOccurrenceIncidentActionFolderTable : Migration
    {
        public override void Up()
        {
            // Name is the only column created with NotNull, and Condition and ViewInfo use
            // int.MaxValue as their length.
            Database.AddTable(
                "OccurrenceIncidentActionFolder",
                new Column("ID", DbType.Int32, ColumnProperty.Identity),
                new Column("Name", DbType.String, 200, ColumnProperty.NotNull),
                new Column("Comment", DbType.String, 2000),
                new Column("FolderCategoryID", DbType.Int32),
                new Column("FolderType", DbType.Int32),
                new Column("Status", DbType.Int32),
                new Column("Condition", DbType.String, int.MaxValue),
                new Column("ViewInfo", DbType.String, int.MaxValue),
                new Column("CreatedByPersonID", DbType.Int32),
                new Column("DateCreated", DbType.DateTime),
                new Column("IsVisible", DbType.Boolean),
                new Column("LastModified", DbType.DateTime),
                new Column("RegisterViewType", DbType.Int32));

            Database.AddPrimaryKey("PK_OccurrenceIncidentActionFolder", "OccurrenceIncidentActionFolder", "ID");
             
            // Raw SQL adds the ROWVERSION column, which the database updates on every change to
            // the row.
            Database.ExecuteNonQuery("ALTER TABLE OccurrenceIncidentActionFolder Add Version ROWVERSION");

            Database.ExecuteNonQuery("CREATE INDEX FolderCategory ON OccurrenceIncidentActionFolder (FolderCategoryID)");

            // The index name Person is also used on OccurrenceIncidentActionFolderPublishedToItem,
            // which works because SQL Server index names only need to be unique within a table.
            Database.ExecuteNonQuery("CREATE INDEX Person ON OccurrenceIncidentActionFolder (CreatedByPersonID)");

            // The foreign keys come after their columns and indexes exist; zFolderCategory and
            // Person must already be present.
            Database.AddForeignKey("FolderCategory_OccurrenceIncidentActionFolder", "OccurrenceIncidentActionFolder", "FolderCategoryID", "zFolderCategory", "ID");

            Database.AddForeignKey("Creator_OccurrenceIncidentActionFolder", "OccurrenceIncidentActionFolder", "CreatedByPersonID", "Person", "ID");             
        }

        public override void Down()
        {
            Database.RemoveTable("OccurrenceIncidentActionFolder");
        }
    }
}
