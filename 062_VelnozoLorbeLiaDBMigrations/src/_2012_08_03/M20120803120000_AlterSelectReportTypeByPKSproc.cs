/*
 * Runs SAlterSelectReportTypeByPKSproc20120803120000, a resource separate from the one used by
 * 20120802120000, so each migration keeps its own script text.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.ReportType;
    [Migration(20120803120000)]
    public class M20120803120000_AlterSelectReportTypeByPKSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectReportTypeByPKSproc20120803120000);
        }

        public override void Down()
        {
        }
    }
}
