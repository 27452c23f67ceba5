/*
 * Adds six single-column nonclustered indexes, three on Occurrence and three on
 * xRouteTargetActionSetting, and Down drops the same six by name. The names in Down must match
 * those in Up exactly, since SQL Server finds an index by its name within its table.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_04_18
{
    [Migration(20120418150215)]
    public class M20120418150215_AddRoutingMissingIndexes : Migration
    {
        public override void Up()
        {
            // Index names only need to be unique per table in SQL Server, so short names such as
            // Enabled work; running Up again while one of them exists fails.
            Database.ExecuteNonQuery("CREATE NONCLUSTERED INDEX [IsMor] ON [dbo].[Occurrence] ([IsMOR])");
            Database.ExecuteNonQuery("CREATE NONCLUSTERED INDEX [Rejected] ON [dbo].[Occurrence] ([IsRejected])");
            Database.ExecuteNonQuery("CREATE NONCLUSTERED INDEX [Location] ON [dbo].[Occurrence] ([LocationID])");
            Database.ExecuteNonQuery("CREATE NONCLUSTERED INDEX [RouteTargetAction] ON [dbo].[xRouteTargetActionSetting] ([ActionID])");
            Database.ExecuteNonQuery("CREATE NONCLUSTERED INDEX [Enabled] ON [dbo].[xRouteTargetActionSetting] ([Enabled])");
            Database.ExecuteNonQuery("CREATE NONCLUSTERED INDEX [RouteTarget] ON [dbo].[xRouteTargetActionSetting] ([RouteTargetID])");
        }

        public override void Down()
        {
            // The DROP INDEX name ON table form names the owning table because index names are
            // scoped to it.
            Database.ExecuteNonQuery("DROP INDEX [IsMor] ON [dbo].[Occurrence]");
            Database.ExecuteNonQuery("DROP INDEX [Rejected] ON [dbo].[Occurrence]");
            Database.ExecuteNonQuery("DROP INDEX [Location] ON [dbo].[Occurrence]");
            Database.ExecuteNonQuery("DROP INDEX [RouteTargetAction] ON [dbo].[xRouteTargetActionSetting]");
            Database.ExecuteNonQuery("DROP INDEX [Enabled] ON [dbo].[xRouteTargetActionSetting]");
            Database.ExecuteNonQuery("DROP INDEX [RouteTarget] ON [dbo].[xRouteTargetActionSetting]");
        }
    }
}
