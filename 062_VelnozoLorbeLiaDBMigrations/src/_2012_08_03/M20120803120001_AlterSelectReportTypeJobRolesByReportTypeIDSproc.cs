/*
 * Runs the suffixed resource SAlterSelectReportTypeJobRolesByReportTypeIDSproc20120803120001,
 * which is kept apart from the script used by 20120731130002 for the same procedure.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportTypeJobRole;
    [Migration(20120803120001)]
    public class M20120803120001_AlterSelectReportTypeJobRolesByReportTypeIDSproc: Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectReportTypeJobRolesByReportTypeIDSproc20120803120001);
        }

        public override void Down()
        {
        }
    }
}
