/*
 * Creates the DeleteRouteByPK stored procedure by running the Admin.SAddDeleteRouteByPKSproc SQL
 * script, then calls the base AddSprocMigration Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_06
{
    using Migrator.Framework;

    [Migration(20111206121623)]
    public class M20111206121623_AddDeleteRouteByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddDeleteRouteByPKSproc);
            // Reached only if the script ran without throwing.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "DeleteRouteByPK"; 
            }
        }
    }
}
