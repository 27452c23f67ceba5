/*
 * Creates the OccurrenceIncidentTemplateStageWorkflow table, which links templates to template
 * stages and holds two ordering integers, WorkflowOrder and SortOrder.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118095553)]
    public class M20120118095553_AddOccurrenceIncidentTemplateStageWorkflowTable : Migration
    {
        public override void Up()
        {
            // Apart from the identity key, none of these columns carries a NotNull flag, unlike
            // TemplateID in the stage table.
            Database.AddTable("OccurrenceIncidentTemplateStageWorkflow",
                new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                new Column("TemplateID", DbType.Int32),
                new Column("TemplateStageID", DbType.Int32),
                new Column("WorkflowOrder", DbType.Int32),
                new Column("SortOrder", DbType.Int32));

            // Both referenced tables come from earlier versions: OccurrenceIncidentTemplate
            // already gained a column in 20120116132448, and the stage table comes from
            // 20120117105838.
            Database.AddForeignKey("OccurrenceIncidentTemplateStageWorkflow_Template", "OccurrenceIncidentTemplateStageWorkflow", "TemplateID", "OccurrenceIncidentTemplate", "ID");
            Database.AddForeignKey("OccurrenceIncidentTemplateStageWorkflow_TemplateStage", "OccurrenceIncidentTemplateStageWorkflow", "TemplateStageID", "OccurrenceIncidentTemplateStage", "ID");
        }

        public override void Down()
        {
        }
    }
}
