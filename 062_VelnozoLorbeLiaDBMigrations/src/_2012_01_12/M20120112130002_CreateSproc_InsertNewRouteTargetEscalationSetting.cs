/*
 * Creates the InsertNewRouteTargetEscalationSetting stored procedure from the matching
 * Admin.S_CreateSproc resource script, then calls the base class Up. By version order,
 * xRouteTargetEscalationSetting already exists.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    using Migrator.Framework;

    [Migration(20120112130002)]
    public class M20120112130002_CreateSproc_InsertNewRouteTargetEscalationSetting : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.S_CreateSproc_InsertNewRouteTargetEscalationSetting);
            // Reached only once the script succeeds.
            base.Up();
        }

         protected override string SprocName
        {
            get
            {
                return "InsertNewRouteTargetEscalationSetting"; 
            }
        }
    }
}
