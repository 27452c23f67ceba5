/*
 * Runs the Admin.SUpdateDeleteRouteBypkDeleteRouteTargets script as its only step. The resource
 * key spells Bypk in lower case and must be referenced exactly as written.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using System;
    using Migrator.Framework;

    [Migration(20111216111250)]
    public class M20111216111250_UpdateDeleteRouteByPKToDeleteRouteTargets : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateDeleteRouteBypkDeleteRouteTargets);

        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
