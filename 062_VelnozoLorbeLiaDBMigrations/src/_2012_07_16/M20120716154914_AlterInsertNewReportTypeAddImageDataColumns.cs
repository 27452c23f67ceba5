/*
 * Runs the Occurrences script for the insert-new-report-type procedure, applied after
 * 20120712132759 added the ImageData and ImageFileName columns to zReportType.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_16
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Occurrences;
    [Migration(20120716154914)]
    public class M20120716154914_AlterInsertNewReportTypeAddImageDataColumns : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterInsertNewReportTypeSprocAddImageData);
        }

        public override void Down()
        {
        }
    }
}
