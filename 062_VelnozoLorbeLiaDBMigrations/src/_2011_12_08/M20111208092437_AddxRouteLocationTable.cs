/*
 * Adds the xRouteLocation table, which pairs a RouteID with a LocationID, indexes each column, and
 * ties them by foreign keys to Route.ID and yLocation.ID. The table has no key of its own, so the
 * same pair can be stored more than once.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_08
{
    using System;
    using Migrator.Framework;
    using System.Data;

    [Migration(20111208092437)]
    public class M20111208092437_AddxRouteLocationTable : Migration
    {
        public override void Up()
        {
            {
                Database.AddTable("xRouteLocation",
                                              new Column("RouteID", DbType.Int32, ColumnProperty.NotNull),
                                              new Column("LocationID", DbType.Int32, ColumnProperty.NotNull)
                    );

                // The indexes and foreign keys come after AddTable because they need the table,
                // and Route and yLocation must already exist.
                Database.ExecuteNonQuery("CREATE INDEX Route ON xRouteLocation (RouteID)");
                Database.ExecuteNonQuery("CREATE INDEX Location ON xRouteLocation (LocationID)");
                Database.AddForeignKey("RouteLocation_Route", "xRouteLocation", "RouteID", "Route", "ID");
                Database.AddForeignKey("RouteLocation_Location", "xRouteLocation", "LocationID", "yLocation", "ID");
            }
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
