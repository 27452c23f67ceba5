/*
 * Creates the OccurrenceIncidentTemplateAction table, whose rows point at a template stage through
 * the required TemplateStageID, and adds foreign keys to Person and
 * OccurrenceIncidentTemplateStage.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_17
{
    [Migration(20120117155806)]
    public class M20120117155806_AddOccurrenceIncidentTemplateStageActionTable : Migration
    {
        public override void Up()
        {
            // OwnerPersonID and TargetDateDuration may be null. Description has a length of 4000
            // and no ColumnProperty.
            Database.AddTable("OccurrenceIncidentTemplateAction",
                new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                new Column("TemplateStageID", DbType.Int32, ColumnProperty.NotNull),
                new Column("OwnerPersonID", DbType.Int32, ColumnProperty.Null),
                new Column("TargetDateDuration", DbType.Int32, ColumnProperty.Null),
                new Column("Description",DbType.String,4000));

            Database.AddForeignKey("OccurrenceIncidentTemplateAction_OwnerPersonID", "OccurrenceIncidentTemplateAction", "OwnerPersonID", "Person", "ID");
            // This key needs OccurrenceIncidentTemplateStage, which migration 20120117105838
            // creates; its lower version makes it run first.
            Database.AddForeignKey("OccurrenceIncidentTemplateAction_TemplateStageID", "OccurrenceIncidentTemplateAction", "TemplateStageID", "OccurrenceIncidentTemplateStage", "ID");
        }

        public override void Down()
        {
        }
    }
}
