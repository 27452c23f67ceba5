/*
 * Runs the ReportType script for SelectReportTypeLazyLoadData, a procedure first created by
 * 20120716140850 from an Occurrences resource.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_31
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportType;
    [Migration(20120731130001)]
    public class M20120731130001_AlterSelectReportTypeLazyLoadDataSproc: Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectReportTypeLazyLoadDataSproc);
        }

        public override void Down()
        {
        }
    }
}
