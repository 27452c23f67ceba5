/*
 * Creates the InsertNewRouteLocation stored procedure from Admin.SAddInsertNewRouteLocation. Its
 * version follows 20111208092437, so the xRouteLocation table already exists when the script runs.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_08
{
    using Migrator.Framework;

    [Migration(20111208100502)]
    public class M20111208100502_SAddInsertNewRouteLocation : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddInsertNewRouteLocation);
            // The base Up runs only after the script succeeds.
            base.Up();

        }

        protected override string SprocName
        {
             get
             {
                 return "InsertNewRouteLocation";
             }
        }
    }
}
