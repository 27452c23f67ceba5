/*
 * Adds an Int32 Mandatory column to xRouteTargetMessageSetting. The migrations that alter the
 * route target message setting procedures come after it in version order, and Down makes no
 * change.
 */
using System;
using Migrator.Framework;
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223111915)]
    public class M20120223111915_AddMandatoryColumnToxRouteTargetMessageSetting : Migration
    {
        public override void Up()
        {
            Database.AddColumn("xRouteTargetMessageSetting", "Mandatory", DbType.Int32, 0);
        }

        public override void Down()
        {
            
        }
    }
}
