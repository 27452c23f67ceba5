/*
 * Runs the ReportTypeJobRole script for DeleteReportTypeJobRole, then the base Up, which reads
 * that name through SprocName; the script runs first.
 */
namespace Velnozo.LorbeLia.DBMigrations._2012_07_25
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportTypeJobRole;
    [Migrator.Framework.Migration(20120725090001)]
    public class M20120725090001_AddDeleteReportTypeJobRoleSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAddDeleteReportTypeJobRoleSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteReportTypeJobRole"; }
        }
    }
}
