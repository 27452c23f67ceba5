/*
 * Adds the Boolean column ConfidentialByDefault to zReportType with false in its definition; Down
 * drops the column along with any values stored in it.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_13
{
    [Migration(20120713100000)]
    public class M20120713100000_AddColumnConfidentialByDefaultTozReportType : Migration
    {
        public override void Up()
        {
            Database.AddColumn("zReportType", new Column("ConfidentialByDefault", DbType.Boolean, false));
        }

        public override void Down()
        {
            Database.RemoveColumn("zReportType", "ConfidentialByDefault");
        }
    }
}
