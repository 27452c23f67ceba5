/*
 * Runs the Audits resource script SInsertAuditChecklistDeleteForAuditEditUsers as one command;
 * Down leaves its rows in place.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_27
{
    [Migration(20110627134242)]
    public class M20110627134242_AddAuditChecklistDeleteToAuditEditUsers : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditChecklistDeleteForAuditEditUsers);
        }

        public override void Down()
        {
        }
    }
}
