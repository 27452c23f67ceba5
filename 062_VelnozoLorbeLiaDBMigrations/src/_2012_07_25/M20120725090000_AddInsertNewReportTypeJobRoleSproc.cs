/*
 * Runs the ReportTypeJobRole script for InsertNewReportTypeJobRole, then the base Up, which reads
 * that name through SprocName; the link table comes from 20120619162417.
 */
namespace Velnozo.LorbeLia.DBMigrations._2012_07_25
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportTypeJobRole;
    [Migrator.Framework.Migration(20120725090000)]
    public class M20120725090000_AddInsertNewReportTypeJobRoleSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAddInsertNewReportTypeJobRoleSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewReportTypeJobRole"; }
        }
    }
}
