/*
 * Runs the Location resource script for UpdateLocationByPK, then calls the AddSprocMigration base
 * Up; the SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109123833 )]
    public class M20111109123833_AddUpdateLocationByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Location.SAddUpdateLocationByPKSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateLocationByPK"; }
        }
    }
}
