/*
 * Runs the Admin.SUpdateDeleteRouteTargetByPKToDeleteMessageSettings script. It is ordered after
 * xRouteTargetMessageSetting, whose foreign key on RouteTargetID means settings rows must go
 * before their target.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using System;
    using Migrator.Framework;

    [Migration(20111216101217)]
    public class M20111216101217_UpdateDeleteRouteTargetByPKSProc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateDeleteRouteTargetByPKToDeleteMessageSettings);

        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
