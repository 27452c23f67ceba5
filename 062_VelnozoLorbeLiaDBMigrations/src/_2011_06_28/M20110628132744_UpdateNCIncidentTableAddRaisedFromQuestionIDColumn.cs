/*
 * Adds an Int32 RaisedFromQuestionID column to Incident, indexes it, and links it by foreign key
 * to AuditChecklistQuestion.ID.
 */
using System;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628132744)]
    public class M20110628132744_UpdateNCIncidentTableAddRaisedFromQuestionIDColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn("Incident", "RaisedFromQuestionID", System.Data.DbType.Int32);
            // The column must exist before this index and the constraint below; the index is
            // needed because SQL Server does not index foreign-key columns by itself.
            Database.ExecuteNonQuery("CREATE INDEX ChecklistQuestion ON Incident (RaisedFromQuestionID)");
            Database.AddForeignKey("ChecklistQuestion_Incident", "Incident", "RaisedFromQuestionID", "AuditChecklistQuestion", "ID");
        }

        public override void Down()
        {
        }
    }
}
