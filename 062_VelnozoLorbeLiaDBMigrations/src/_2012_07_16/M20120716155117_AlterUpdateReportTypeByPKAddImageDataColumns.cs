/*
 * Runs the Occurrences script for the update-report-type-by-key procedure, applied after
 * 20120712132759 added ImageData and ImageFileName to zReportType.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_16
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Occurrences;
    [Migration(20120716155117)]
    public class M20120716155117_AlterUpdateReportTypeByPKAddImageDataColumns : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterUpdateReportTypeByPKSprocAddImageData);
        }

        public override void Down()
        {
        }
    }
}
