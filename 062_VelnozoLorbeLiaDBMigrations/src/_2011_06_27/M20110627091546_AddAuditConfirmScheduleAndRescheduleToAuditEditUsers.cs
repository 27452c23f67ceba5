/*
 * Runs two Audits scripts, SInsertAuditRescheduleForAuditEditUsers and then
 * SInsertAuditConfirmScheduleForAuditEditUsers, as separate commands; Down does nothing.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_27
{
    [Migration(20110627091546)]
    public class M20110627091546_AddAuditConfirmScheduleAndRescheduleToAuditEditUsers : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditRescheduleForAuditEditUsers);
            Database.ExecuteNonQuery(Resources.Audits.SInsertAuditConfirmScheduleForAuditEditUsers);
        }

        public override void Down()
        {
        }
    }
}
