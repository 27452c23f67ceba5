/*
 * Runs two scripts in order, Admin.SAlterDeleteRouteTargetByPK2012_01_12 and then
 * Admin.SAlterDeleteRouteTargetByRouteID2012_01_12. It comes after the action and escalation
 * settings tables are added at version 20120112110000.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    using System;
    using Migrator.Framework;

    [Migration(20120112120143)]
    public class M20120112120143_AlterDeleteRouteTarget : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterDeleteRouteTargetByPK2012_01_12);
            // Runs only if the first script did not throw.
            Database.ExecuteNonQuery(Admin.SAlterDeleteRouteTargetByRouteID2012_01_12);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
