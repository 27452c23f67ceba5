/*
 * Runs the Admin resource script for SelectRoutesList, then calls the AddSprocMigration base Up;
 * the SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_06
{
    [Migration(20111206103041)]
    public class M20111206103041_AddSelectRouteSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Admin.SAddSelectRoutesList );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectRoutesList"; }
        }
    }
}
