/*
 * Migration 20120803160001 runs the SQL text in ReportType.SAlterDeleteReportTypeByPKSproc; Down
 * is empty, so a rollback leaves the altered procedure unchanged.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    [Migration(20120803160001)]
    public class M20120803160001_AlterDeleteReportTypeByPKSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(ReportType.SAlterDeleteReportTypeByPKSproc);
        }

        public override void Down()
        {
        }
    }
}
