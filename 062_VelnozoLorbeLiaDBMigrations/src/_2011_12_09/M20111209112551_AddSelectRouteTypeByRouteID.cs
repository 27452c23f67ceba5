/*
 * Creates the stored procedure named SelectRouteTypesByRouteID from
 * Admin.SAddSelectRouteTypeByRouteIDSproc, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_09
{
    using Migrator.Framework;

    [Migration(20111209112551)]
    public class M20111209112551_AddSelectRouteTypeByRouteID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectRouteTypeByRouteIDSproc);
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                // This name uses the plural RouteTypes, while the class and resource names say
                // RouteType.
                return "SelectRouteTypesByRouteID"; 
            }
        }
    }
}
