/*
 * Adds the xRouteTargetMessageSetting table, which holds a RecipientType and an Enabled flag for
 * each pairing of a message with a route target. Foreign keys point to MessageSettings.ID and
 * RouteTarget.ID, and no indexes are created.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using System;
    using Migrator.Framework;
    using System.Data;

    [Migration(20111216085947)]
    public class M20111216085947_AddxRouteTargetMessageSetting : Migration
    {
        public override void Up()
        {
            Database.AddTable("xRouteTargetMessageSetting",
                              new Column("MessageID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("RouteTargetID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("RecipientType", DbType.Int32, ColumnProperty.NotNull),
                              new Column("Enabled", DbType.Boolean)
                );


            // No cascade is requested, so settings rows must be deleted before the RouteTarget row
            // they reference can be removed.
            Database.AddForeignKey("xRouteTargetMessageSetting_MessageID", "xRouteTargetMessageSetting", "MessageID", "MessageSettings", "ID");
            Database.AddForeignKey("xRouteTargetMessageSetting_RouteTargetID", "xRouteTargetMessageSetting", "RouteTargetID", "RouteTarget", "ID");
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
