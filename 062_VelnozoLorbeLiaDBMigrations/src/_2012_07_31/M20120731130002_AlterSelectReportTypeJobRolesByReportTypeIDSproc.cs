/*
 * Runs the ReportTypeJobRole script for SelectReportTypeJobRolesByReportTypeID, after its creation
 * by 20120725090002; 20120803120001 runs yet another script for it.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_31
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportTypeJobRole;
    [Migration(20120731130002)]
    public class M20120731130002_AlterSelectReportTypeJobRolesByReportTypeIDSproc: Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectReportTypeJobRolesByReportTypeIDSproc);
        }

        public override void Down()
        {
        }
    }
}
