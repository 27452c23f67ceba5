/*
 * Runs the Location resource script for HideLocationByPK, then the AddSprocMigration base Up; the
 * SprocName override returns that procedure name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109120942 )]
    public class M20111109120942_AddHideLocationByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Location.SAddHideLocationByPKSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "HideLocationByPK"; }
        }
    }
}
