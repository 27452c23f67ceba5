/*
 * Runs the Audits resource script for the detach-incident-from-audit procedure when migrating up.
 * Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_06
{
    [Migration(20110706133234)]
    public class M20110706133234_SAlterDetachIncidentFromAuditByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterDetachIncidentFromAuditByPK);
        }

        public override void Down()
        {
        }
    }
}
