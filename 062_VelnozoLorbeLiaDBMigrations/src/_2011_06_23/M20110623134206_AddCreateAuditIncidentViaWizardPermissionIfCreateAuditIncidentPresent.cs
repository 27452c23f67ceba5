/*
 * Runs the Audits resource script SAddNewCreateAuditIncidentViaWizardToExistingUsers as one
 * command; Down does nothing, so granted rows stay.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_23
{
    [Migration(20110623134206)]
    public class M20110623134206_AddCreateAuditIncidentViaWizardPermissionIfCreateAuditIncidentPresent : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAddNewCreateAuditIncidentViaWizardToExistingUsers);
        }

        public override void Down()
        {
        }
    }
}
