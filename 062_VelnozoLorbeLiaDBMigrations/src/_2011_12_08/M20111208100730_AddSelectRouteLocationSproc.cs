/*
 * Creates the SelectRouteLocationByRouteID stored procedure from the
 * Admin.SAddSelectRouteLocationByRouteID script, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_08
{
    using Migrator.Framework;

    [Migration(20111208100730)]
    public class M20111208100730_AddSelectRouteLocationSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectRouteLocationByRouteID);
            base.Up();
        }

        /// <summary>
        /// The returned name keeps the ByRouteID suffix that the class name leaves out.
        /// </summary>
        protected override string SprocName
        {
             get
             {
                 return "SelectRouteLocationByRouteID";
             }
        }
    }
}
