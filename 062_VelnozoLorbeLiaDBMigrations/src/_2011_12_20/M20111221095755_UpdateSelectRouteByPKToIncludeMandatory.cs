/*
 * Runs the Admin.SUpdateSelectRouteByPK script. Its version follows 20111220151158, which adds
 * Route.Mandatory, so that column exists when the script runs.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using System;
    using Migrator.Framework;

    [Migration(20111221095755)]
    public class M20111221095755_UpdateSelectRouteByPKToIncludeMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateSelectRouteByPK);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
