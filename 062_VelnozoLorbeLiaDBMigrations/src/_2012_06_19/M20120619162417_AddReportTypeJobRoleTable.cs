/*
 * Creates the xReportTypeJobRole link table, whose two ID columns together form the primary key,
 * so each report type and job role pair is stored at most once. Each column gets its own index and
 * a foreign key to zReportType or JobRole, so both referenced tables must already exist.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_06_19
{
    [Migration(20120619162417)]
    public class M20120619162417_AddReportTypeJobRoleTable : Migration
    {
        public override void Up()
        {
            Database.AddTable("xReportTypeJobRole", 
                                new Column("ReportTypeID", DbType.Int32, ColumnProperty.PrimaryKey), 
                                new Column("JobRoleID", DbType.Int32, ColumnProperty.PrimaryKey));
            Database.ExecuteNonQuery("CREATE INDEX ReportType ON xReportTypeJobRole (ReportTypeID)");
            Database.ExecuteNonQuery("CREATE INDEX JobRole ON xReportTypeJobRole (JobRoleID)");
            Database.AddForeignKey("ReportType_ReportTypeJobRole", "xReportTypeJobRole", "ReportTypeID",
                                   "zReportType", "ID");
            Database.AddForeignKey("JobRole_ReportTypeJobRole", "xReportTypeJobRole", "JobRoleID",
                                   "JobRole", "ID");
        }

        public override void Down()
        {
            // Dropping the table also removes its indexes and the foreign keys it owns.
            Database.RemoveTable("xReportTypeJobRole");
        }
    }
}
