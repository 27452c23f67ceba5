/*
 * Creates the InsertNewRouteTargetMessageSetting stored procedure by running
 * Admin.SAddInsertNewRouteTargetMessageSetting, then calls the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using Migrator.Framework;

    [Migration(20111216100545)]
    public class M20111216100545_AddInsertNewRouteTargetMessageSettingSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddInsertNewRouteTargetMessageSetting);
            // Placed after the script, so a failing script stops before the base step.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "InsertNewRouteTargetMessageSetting";
            }
        }
    }
}
