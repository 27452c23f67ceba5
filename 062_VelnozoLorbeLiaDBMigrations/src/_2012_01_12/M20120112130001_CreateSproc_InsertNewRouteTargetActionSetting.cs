/*
 * Creates the InsertNewRouteTargetActionSetting stored procedure from
 * Admin.S_CreateSproc_InsertNewRouteTargetActionSetting, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    using Migrator.Framework;

    [Migration(20120112130001)]
    public class M20120112130001_CreateSproc_InsertNewRouteTargetActionSetting : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.S_CreateSproc_InsertNewRouteTargetActionSetting);
            // Called after the script, so a failing script stops before the base step.
            base.Up();
        }

         protected override string SprocName
        {
            get
            {
                return "InsertNewRouteTargetActionSetting"; 
            }
        }
    }
}
