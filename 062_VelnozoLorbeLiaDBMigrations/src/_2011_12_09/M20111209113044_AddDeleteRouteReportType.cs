/*
 * Creates the DeleteRouteReportType stored procedure from the Admin.SDeleteRouteReportType script,
 * then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_09
{
    using Migrator.Framework;

    [Migration(20111209113044)]
    public class M20111209113044_AddDeleteRouteReportType : AddSprocMigration
    {
        public override void Up()
        {
            // Its version orders this after the xRouteReportType table migration, 20111209101318.
            Database.ExecuteNonQuery(Admin.SDeleteRouteReportType);
            base.Up();

        }

        protected override string SprocName
        {
             get
             {
                 return "DeleteRouteReportType";
             }
        }
    }
}
