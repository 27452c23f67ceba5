/*
 * Creates the SelectRouteByPK stored procedure by running the Admin.SAddSelectRouteByPKSproc
 * script, then continues with the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_06
{
    using Migrator.Framework;

    /// <summary>
    /// The version number 20111206143359 orders this after the DeleteRouteByPK migration.
    /// </summary>
    [Migration(20111206143359)]
    public class M20111206143359_AddSelectRouteByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectRouteByPKSproc);
            base.Up();

        }

        protected override string SprocName
        {
             get
             {
                 return "SelectRouteByPK";
             }
        }
    }
}
