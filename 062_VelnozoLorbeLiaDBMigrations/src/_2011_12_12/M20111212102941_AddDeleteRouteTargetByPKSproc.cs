/*
 * Creates the DeleteRouteTargetByPK stored procedure from the Admin.SAddDeleteRouteTargetByID
 * script, then continues with the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_12
{
    using Migrator.Framework;

    [Migration(20111212102941)]
    public class M20111212102941_AddDeleteRouteTargetByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddDeleteRouteTargetByID);
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                // The returned name says ByPK, while the resource key says ByID.
                return "DeleteRouteTargetByPK";
            }
        }
    }
}
