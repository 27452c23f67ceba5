/*
 * Creates the DeleteRouteTargetByRouteID stored procedure from
 * Admin.SAddDeleteRouteTargetByRouteID, then continues with the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using Migrator.Framework;

    [Migration(20111216110518)]
    public class M20111216110518_AddDeleteRouteTargetByRouteIDSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddDeleteRouteTargetByRouteID);
            // A failing script throws before this line, so the base step does not run.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "DeleteRouteTargetByRouteID";
            }
        }
    }
}
