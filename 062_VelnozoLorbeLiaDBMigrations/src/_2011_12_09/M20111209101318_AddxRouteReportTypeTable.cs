/*
 * Adds the xRouteReportType table, which links a required RouteID to a required ReportTypeID. It
 * indexes both columns and adds foreign keys to Route.ID and zReportType.ID, in the same layout as
 * xRouteLocation.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_09
{
    using System;
    using Migrator.Framework;
    using System.Data;

    [Migration(20111209101318)]
    public class M20111209101318_AddxRouteReportTypeTable : Migration
    {
        public override void Up()
        {
            {
                Database.AddTable("xRouteReportType",
                                              new Column("RouteID", DbType.Int32, ColumnProperty.NotNull),
                                              new Column("ReportTypeID", DbType.Int32, ColumnProperty.NotNull)
                    );

                // The index name Route is also used on xRouteLocation, so this relies on index
                // names being scoped per table.
                Database.ExecuteNonQuery("CREATE INDEX Route ON xRouteReportType (RouteID)");
                Database.ExecuteNonQuery("CREATE INDEX ReportType ON xRouteReportType (ReportTypeID)");
                Database.AddForeignKey("RouteReportType_Route", "xRouteReportType", "RouteID", "Route", "ID");
                Database.AddForeignKey("RouteReportType_ReportType", "xRouteReportType", "ReportTypeID", "zReportType", "ID");
            }
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
