/*
 * Adds the stored procedure UpdateRouteTargetActionSetting by executing its SQL script from the
 * Admin resources, then continues with the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    [Migration(20120112130005)]
    public class M20120112130005_CreateSproc_UpdateRouteTargetActionSetting : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Admin.S_CreateSproc_UpdateRouteTargetActionSetting);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        /// <summary>
        /// Supplies the procedure name that the AddSprocMigration base class declares.
        /// </summary>
        protected override string SprocName
        {
            get { return "UpdateRouteTargetActionSetting"; }
        }
    }
}
