/*
 * Creates the OccurrenceIncidentStageFolder table with an identity key, text, category and audit
 * columns, a rowversion column, and indexed foreign keys to zFolderCategory and Person. Up builds
 * the table first, then the primary key, then the raw SQL additions, then the constraints. Down
 * drops the whole table. The link and publish tables created by later migrations point at this
 * table's ID, so this migration has to run before them and be rolled back after them.
 */
using System;
using System.Data;
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203101232)]
    public class M20091203101232_AddOccurrenceIncidentStageFolderTable : Migration
    {
        public override void Up()
        {
            // Name is the only column marked NotNull, and ID gets its values from the identity, so
            // callers never supply it.
            Database.AddTable("OccurrenceIncidentStageFolder",
              new Column("ID", DbType.Int32, ColumnProperty.Identity),
              new Column("Name", DbType.String, 200, ColumnProperty.NotNull),
              new Column("Comment", DbType.String, 2000),
              new Column("FolderCategoryID", DbType.Int32),
              new Column("FolderType", DbType.Int32),
              new Column("Status", DbType.Int32),
              new Column("Condition", DbType.String, 2147483647),
              new Column("ViewInfo", DbType.String, 2147483647),
              new Column("CreatedByPersonID", DbType.Int32),
              new Column("DateCreated", DbType.DateTime),
              new Column("IsVisible", DbType.Boolean),
              new Column("LastModified", DbType.DateTime),
              new Column("RegisterViewType", DbType.Int32));

            Database.AddPrimaryKey("PK_OccurrenceIncidentStageFolder", "OccurrenceIncidentStageFolder", "ID");

            // ROWVERSION has no Column equivalent here, so it is added through raw SQL. SQL Server
            // changes its value on every update of the row.
            Database.ExecuteNonQuery("ALTER TABLE OccurrenceIncidentStageFolder Add Version ROWVERSION");
            Database.ExecuteNonQuery("CREATE INDEX FolderCategory ON OccurrenceIncidentStageFolder (FolderCategoryID)");
            Database.ExecuteNonQuery("CREATE INDEX Person ON OccurrenceIncidentStageFolder (CreatedByPersonID)");
            // Both foreign keys need zFolderCategory and Person to exist already. The two indexes
            // above cover the same columns for joins.
            Database.AddForeignKey("FolderCategory_OccurrenceIncidentStageFolder", "OccurrenceIncidentStageFolder", "FolderCategoryID", "zFolderCategory", "ID");
            Database.AddForeignKey("Creator_OccurrenceIncidentStageFolder", "OccurrenceIncidentStageFolder", "CreatedByPersonID", "Person", "ID");

        }

        public override void Down()
        {
            Database.RemoveTable("OccurrenceIncidentStageFolder");
        }
    }
}
