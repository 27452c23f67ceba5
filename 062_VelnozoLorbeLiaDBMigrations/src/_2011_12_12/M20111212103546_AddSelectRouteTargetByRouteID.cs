/*
 * Creates the SelectRouteTargetsByRouteID stored procedure by running
 * Admin.SAddSelectRouteTargetByRouteID, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_12
{
    using Migrator.Framework;

    [Migration(20111212103546)]
    public class M20111212103546_AddSelectRouteTargetByRouteID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectRouteTargetByRouteID);
            // Comes after the script, so the base step runs only once the script has succeeded.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "SelectRouteTargetsByRouteID";
            }
        }
    }
}
