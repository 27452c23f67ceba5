/*
 * Runs the ReportTypeJobRole script for SelectReportTypeJobRolesByReportTypeID, then the base Up
 * through SprocName; migrations 20120731130002 and 20120803120001 run further scripts for this
 * procedure.
 */
namespace Velnozo.LorbeLia.DBMigrations._2012_07_25
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportTypeJobRole;
    [Migrator.Framework.Migration(20120725090002)]
    public class M20120725090002_AddSelectReportTypeJobRolesByReportTypeIDSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAddSelectReportTypeJobRolesByReportTypeIDSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectReportTypeJobRolesByReportTypeID"; }
        }
    }
}
