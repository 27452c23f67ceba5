/*
 * Runs the Admin.SAlterDeleteRouteTargetByPK2012_01_05 script as its only step. A later migration,
 * 20120112120143, runs the similarly named Admin.SAlterDeleteRouteTargetByPK2012_01_12 script.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_05
{
    using System;
    using Migrator.Framework;

    [Migration(20120105151550)]
    public class M20120105151550_AlterDeleteRouteTargetByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterDeleteRouteTargetByPK2012_01_05);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
