/*
 * Runs the ReportType script for SelectReportTypeByPK; 20120803120000 later runs a separately
 * named script for the same procedure.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_02
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportType;
    [Migration(20120802120000)]
    public class M20120802120000_AlterSelectReportTypeByPKSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectReportTypeByPKSproc);
        }

        public override void Down()
        {
        }
    }
}
