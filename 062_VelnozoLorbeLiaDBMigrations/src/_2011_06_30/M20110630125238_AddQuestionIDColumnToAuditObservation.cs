/*
 * Adds an integer column RaisedFromQuestionID to AuditObservation, indexes it, and links it by
 * foreign key to AuditChecklistQuestion.ID. Down reverses none of these steps.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_30
{
    [Migration(20110630125238)]
    public class M20110630125238_AddQuestionIDColumnToAuditObservation : Migration
    {
        public override void Up()
        {
            Database.AddColumn("AuditObservation", "RaisedFromQuestionID", DbType.Int32);
            // The index and the foreign key both refer to the new column, so they must follow
            // AddColumn in this order.
            Database.ExecuteNonQuery("CREATE INDEX ChecklistQuestionAuditObservation ON AuditObservation (RaisedFromQuestionID)");
            Database.AddForeignKey("ChecklistQuestion_AuditObservation", "AuditObservation", "RaisedFromQuestionID",
                                    "AuditChecklistQuestion", "ID");
        }

        public override void Down()
        {
        }
    }
}
