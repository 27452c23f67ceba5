/*
 * Creates the link table that pairs stage folders with stages. It is keyed on both ID columns
 * together, has an index on each column, and has foreign keys to both parent tables. Down drops
 * the table.
 */
using System;
using Migrator.Framework;
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203111229)]
    public class M20091203111229_AddOccurrenceIncidentStageFolderStageTable : Migration
    {
        public override void Up()
        {
            // Both columns are marked as primary key, which makes the pair the key. A given
            // folder–stage pair can be stored once, while either ID can repeat across rows.
            Database.AddTable("xOccurrenceIncidentStageFolderStage",
                new Column("OccurrenceIncidentStageFolderID", DbType.Int32, ColumnProperty.PrimaryKey),
                new Column("OccurrenceIncidentStageID", DbType.Int32, ColumnProperty.PrimaryKey));

            // SQL Server scopes index names to their table, so these names can repeat on other
            // tables without clashing.
            Database.ExecuteNonQuery("CREATE INDEX OccurrenceIncidentStage ON xOccurrenceIncidentStageFolderStage (OccurrenceIncidentStageID)");
            Database.ExecuteNonQuery("CREATE INDEX OccurrenceIncidentStageFolder ON xOccurrenceIncidentStageFolderStage (OccurrenceIncidentStageFolderID)");
            Database.AddForeignKey("OccurrenceIncidentStageFolder_OccurrenceIncidentStageFolderStage", "xOccurrenceIncidentStageFolderStage", "OccurrenceIncidentStageFolderID", "OccurrenceIncidentStageFolder", "ID");
            Database.AddForeignKey("OccurrenceIncidentStage_OccurrenceIncidentStageFolderStage", "xOccurrenceIncidentStageFolderStage", "OccurrenceIncidentStageID", "OccurrenceIncidentStage", "ID");
        }

        public override void Down()
        {
            Database.RemoveTable("xOccurrenceIncidentStageFolderStage");
        }
    }
}
