/*
 * Creates the OccurrenceIncidentTemplateStage table and ties it by foreign keys to
 * OccurrenceIncidentTemplate, yOccurrenceIncidentStageType and Person.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_17
{
    [Migration(20120117105838)]
    public class M20120117105838_AddOccurrenceIncidentTemplateStageTable : Migration
    {
        public override void Up()
        {
            // ID is an identity primary key. TemplateID and StageTypeID are required, while
            // OwnerPersonID, TargetDateDuration and the 4000-character Description may be null.
            Database.AddTable("OccurrenceIncidentTemplateStage",
                new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                new Column("TemplateID", DbType.Int32, ColumnProperty.NotNull),
                new Column("StageTypeID", DbType.Int32, ColumnProperty.NotNull),
                new Column("OwnerPersonID", DbType.Int32, ColumnProperty.Null),
                new Column("TargetDateDuration", DbType.Int32, ColumnProperty.Null),
                new Column("Description",DbType.String,4000,ColumnProperty.Null));

            // The keys are added after AddTable because their source table has to exist first.
            // Each referenced table must also already exist, or the migration fails at that call.
            Database.AddForeignKey("OccurrenceIncidentTemplateStage_OccurrenceIncidentTemplate","OccurrenceIncidentTemplateStage","TemplateID","OccurrenceIncidentTemplate","ID");
            Database.AddForeignKey("OccurrenceIncidentTemplateStage_StageTypeID","OccurrenceIncidentTemplateStage","StageTypeID","yOccurrenceIncidentStageType","ID");
            Database.AddForeignKey("OccurrenceIncidentTemplateStage_OwnerPersonID","OccurrenceIncidentTemplateStage","OwnerPersonID","Person","ID");
        }

        public override void Down()
        {
        }
    }
}
