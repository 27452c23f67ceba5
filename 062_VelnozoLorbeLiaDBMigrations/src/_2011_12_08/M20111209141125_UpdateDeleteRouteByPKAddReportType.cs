/*
 * Runs the Admin.SUpdateDeleteRouteByPKAddReportType SQL script in one step.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_08
{
    using System;
    using Migrator.Framework;

    /// <summary>
    /// Although it is filed under _2011_12_08, this version orders it after the _2011_12_09
    /// migrations that add xRouteReportType and its procedures.
    /// </summary>
    [Migration(20111209141125)]
    public class M20111209141125_UpdateDeleteRouteByPKAddReportType : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateDeleteRouteByPKAddReportType);
            
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
