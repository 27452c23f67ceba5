/*
 * Runs the Admin.SUpdateSelectRouteTargetMessageSettingsByRouteTargetID script as its only step.
 * It is ordered after the SelectRouteTargetMessageSettingByRouteTargetID procedure is created at
 * version 20111216095707.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using System;
    using Migrator.Framework;

    [Migration(20111216150638)]
    public class M20111216150638_UpdateSelectRouteTargetMessageSettingsToIncludeMessageDisplayName : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateSelectRouteTargetMessageSettingsByRouteTargetID);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
