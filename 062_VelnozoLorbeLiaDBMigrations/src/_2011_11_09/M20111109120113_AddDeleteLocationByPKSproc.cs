/*
 * Runs the Location resource script for DeleteLocationByPK, then calls the AddSprocMigration base
 * Up; the SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109120113 )]
    public class M20111109120113_AddDeleteLocationByPKSproc : AddSprocMigration
    {
        protected override string SprocName
        {
            get { return "DeleteLocationByPK"; }
        }

        public override void Up()
        {
            Database.ExecuteNonQuery( Location.SAddDeleteLocationByPKSproc );
            base.Up();
        }
    }
}
