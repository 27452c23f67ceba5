/*
 * Adds the stored procedure SelectRouteTargetEscalationSettingByRouteTargetID to the database by
 * executing a SQL script kept in the Admin resources, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    [Migration(20120112130004)]
    public class M20120112130004_CreateSproc_SelectRouteTargetEscalationSettingByRouteTargetID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Admin.S_CreateSproc_SelectRouteTargetEscalationSettingByRouteTargetID);
            #region (base) add sproc migration
            // The base step comes after the script, so if the script throws, Up stops before
            // reaching it.
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "SelectRouteTargetEscalationSettingByRouteTargetID"; }
        }
    }
}
