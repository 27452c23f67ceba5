/*
 * Runs the Audits resource script SDeleteAuditWizardPermissionFromPeopleAndGroups as one command;
 * Down does not restore anything.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_24
{
    [Migration(20110624144521)]
    public class M20110624144521_RemoveAuditWizardPermission : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SDeleteAuditWizardPermissionFromPeopleAndGroups);
        }

        public override void Down()
        {
        }
    }
}
