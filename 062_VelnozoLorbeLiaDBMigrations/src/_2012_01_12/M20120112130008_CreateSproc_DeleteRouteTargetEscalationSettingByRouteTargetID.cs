/*
 * Adds the stored procedure DeleteRouteTargetEscalationSettingByRouteTargetID from its Admin
 * resource script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    [Migration(20120112130008)]
    public class M20120112130008_CreateSproc_DeleteRouteTargetEscalationSettingByRouteTargetID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Admin.S_CreateSproc_DeleteRouteTargetEscalationSettingByRouteTargetID);
            #region (base) add sproc migration
            // The base step runs only after the script has completed without an exception.
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "DeleteRouteTargetEscalationSettingByRouteTargetID"; }
        }
    }
}
