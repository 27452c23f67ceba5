/*
 * Runs the Admin.SUpdateDeleteRouteByPK SQL script as its single step. As a plain Migration it has
 * no SprocName override and makes no base Up call.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_08
{
    using System;
    using Migrator.Framework;

    [Migration(20111208113149)]
    public class M20111208113149_UpdateDeleteRouteByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateDeleteRouteByPK);
            
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
