/*
 * Creates the xOccurrenceIncidentTemplateTeamMember table, which links template stages to people
 * and can hold a note, and adds a foreign key for each link.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118131346)]
    public class M20120118131346_AddxOccurrenceIncidentTemplateTeamMember : Migration
    {
        public override void Up()
        {
            // With no ID column, a row is known only by TemplateStageID and PersonID, which are
            // both required. Note may hold up to 2000 characters.
            Database.AddTable("xOccurrenceIncidentTemplateTeamMember",
                new Column("TemplateStageID", DbType.Int32, ColumnProperty.NotNull),
                new Column("PersonID", DbType.Int32, ColumnProperty.NotNull),
                new Column("Note", DbType.String,2000));

            // These keys depend on the stage table from 20120117105838 and on Person, which must
            // already exist.
            Database.AddForeignKey("xOccurrenceIncidentTemplateTeamMember_OccurrenceIncidentTemplateStage", "xOccurrenceIncidentTemplateTeamMember", "TemplateStageID", "OccurrenceIncidentTemplateStage", "ID");
            Database.AddForeignKey("xOccurrenceIncidentTemplateTeamMember_Person", "xOccurrenceIncidentTemplateTeamMember", "PersonID", "Person", "ID");
        }

        public override void Down()
        {
        }
    }
}
