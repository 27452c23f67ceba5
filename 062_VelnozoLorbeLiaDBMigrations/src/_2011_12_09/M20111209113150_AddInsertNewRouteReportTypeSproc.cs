/*
 * Creates the InsertNewRouteReportType stored procedure from Admin.SInsertNewRouteReportType and
 * then calls the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_09
{
    using Migrator.Framework;

    [Migration(20111209113150)]
    public class M20111209113150_AddInsertNewRouteReportTypeSproc : AddSprocMigration
    {
        public override void Up()
        {
            // If this script throws, base.Up is never reached.
            Database.ExecuteNonQuery(Admin.SInsertNewRouteReportType);
            base.Up();

        }

        protected override string SprocName
        {
            get { return "InsertNewRouteReportType"; }
        }
    }
}
