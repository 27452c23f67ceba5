using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_23
{
    [Migration(20120723130030)]
    public class M20120723130030_UpdateImageFileNameColumnIncreaseSize : Migration
    {
        public override void Up()
        {
            // Resizing the column in place keeps any stored file names.
            // The new size of 260 matches ImageFileName on the CustomBranding table.
            this.Database.ChangeColumn("zReportType", new Column("ImageFileName", DbType.String, 260));
        }

        public override void Down()
        {
        }
    }
}
