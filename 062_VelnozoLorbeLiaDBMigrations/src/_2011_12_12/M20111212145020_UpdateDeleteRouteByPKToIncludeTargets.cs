/*
 * Runs the Admin.SUpdateDeleteRouteByPKAddTargets SQL script once. Its version places it after the
 * RouteTarget table and that table's procedure migrations.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_12
{
    using System;
    using Migrator.Framework;

    [Migration(20111212145020)]
    public class M20111212145020_UpdateDeleteRouteByPKToIncludeTargets : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateDeleteRouteByPKAddTargets);

        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
