/*
 * Runs the Admin.SUpdateUpdateRouteByPK script as its only step. It is ordered after the
 * Route.Mandatory column migration, 20111220151158.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using System;
    using Migrator.Framework;

    [Migration(20111221095937)]
    public class M20111221095937_AlterUpdateRouteByPKToIncludeMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateUpdateRouteByPK);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
