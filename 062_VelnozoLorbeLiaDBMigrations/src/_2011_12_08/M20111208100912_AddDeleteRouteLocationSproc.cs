/*
 * Creates the DeleteRouteLocation stored procedure by running Admin.SAddDeleteRouteLocation, then
 * continues with the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_08
{
    using Migrator.Framework;

    [Migration(20111208100912)]
    public class M20111208100912_AddDeleteRouteLocationSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddDeleteRouteLocation);
            // Called after the script, so a failing script throws before the base step runs.
            base.Up();

        }

        protected override string SprocName
        {
             get
             {
                 return "DeleteRouteLocation";
             }
        }
    }
}
