/*
 * Runs the Location resource script for SelectLocationByPK, then calls the AddSprocMigration base
 * Up; the SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109122720 )]
    public class M20111109122720_AddSelectLocationByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Location.SAddSelectLocationByPKSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectLocationByPK"; }
        }
    }
}
