/*
 * Creates the SelectRouteTargetActionSettingByRouteTargetID stored procedure from the matching
 * Admin.S_CreateSproc resource script, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    using Migrator.Framework;

    /// <summary>
    /// This is the highest version here, so it is applied last when all of these migrations are
    /// pending.
    /// </summary>
    [Migration(20120112130003)]
    public class M20120112130003_CreateSproc_SelectRouteTargetActionSettingByRouteTargetID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.S_CreateSproc_SelectRouteTargetActionSettingByRouteTargetID);
            base.Up();
        }

         protected override string SprocName
        {
            get
            {
                return "SelectRouteTargetActionSettingByRouteTargetID"; 
            }
        }
    }
}
