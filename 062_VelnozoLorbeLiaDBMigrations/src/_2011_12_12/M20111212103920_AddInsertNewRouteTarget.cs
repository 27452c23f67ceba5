/*
 * Creates the InsertNewRouteTarget stored procedure from the Admin.SAddInsertNewRouteTarget
 * script. Its version follows the RouteTarget table migration, 20111212100154.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_12
{
    using Migrator.Framework;

    [Migration(20111212103920)]
    public class M20111212103920_AddInsertNewRouteTarget : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddInsertNewRouteTarget);
            // Reached only when the script did not throw.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "InsertNewRouteTarget";
            }
        }
    }
}
