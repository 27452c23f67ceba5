using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_23
{
    [Migration(20120723130030)]
    public class M20120723130030_UpdateImageFileNameColumnIncreaseSize : Migration
    {
        public override void Up()
        {
            // Dropping and re-adding the column loses any stored file names instead of resizing
            // the column in place.
            this.Database.RemoveColumn("zReportType", "ImageFileName");
            // The new size of 260 matches ImageFileName on the CustomBranding table.
            this.Database.AddColumn("zReportType", "ImageFileName", DbType.String, 260);
        }

        public override void Down()
        {
        }
    }
}
