/*
 * Adds the stored procedure DeleteRouteTargetActionSettingByRouteTargetID by running its Admin
 * resource script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    [Migration(20120112130007)]
    public class M20120112130007_CreateSproc_DeleteRouteTargetActionSettingByRouteTargetID : AddSprocMigration
    {
        public override void Up()
        {
            // ExecuteNonQuery returns an affected-row count, and this code does not use it.
            Database.ExecuteNonQuery(Resources.Admin.S_CreateSproc_DeleteRouteTargetActionSettingByRouteTargetID);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "DeleteRouteTargetActionSettingByRouteTargetID"; }
        }
    }
}
