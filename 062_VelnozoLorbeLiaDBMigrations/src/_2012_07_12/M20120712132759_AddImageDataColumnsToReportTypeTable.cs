/*
 * Adds ImageData, a binary column sized int.MaxValue, and ImageFileName, a 50-character string, to
 * zReportType; Down drops both. A later migration widens ImageFileName to 260.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_12
{
    [Migration(20120712132759)]
    public class M20120712132759_AddImageDataColumnsToReportTypeTable : Migration
    {
        public override void Up()
        {
            Database.AddColumn("zReportType", "ImageData", DbType.Binary, int.MaxValue);
            Database.AddColumn("zReportType", "ImageFileName", DbType.String, 50);
        }

        public override void Down()
        {
            Database.RemoveColumn("zReportType", "ImageData");
            Database.RemoveColumn("zReportType", "ImageFileName");
        }
    }
}
