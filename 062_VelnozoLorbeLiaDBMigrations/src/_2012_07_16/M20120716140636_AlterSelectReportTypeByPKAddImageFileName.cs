/*
 * Runs the Occurrences script for SelectReportTypeByPK, applied after 20120712132759 added
 * ImageFileName and ImageData to zReportType.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_16
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Occurrences;
    [Migration(20120716140636)]
    public class M20120716140636_AlterSelectReportTypeByPKAddImageFileName : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectReportTypeByPKAddImageFileName);
        }

        public override void Down()
        {
        }
    }
}
