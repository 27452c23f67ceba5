/*
 * Runs the Admin resource script for UpdateRouteByPK, then calls the AddSprocMigration base Up;
 * the SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_06
{
    [Migration(20111206120500)]
    public class M20111206120500_AddUpdateRouteByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Admin.SAddUpdateRouteByPKSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateRouteByPK"; }
        }
    }
}
