/*
 * Runs the Admin resource script for InsertNewRoute, then calls the AddSprocMigration base Up; the
 * SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_06
{
    [Migration(20111206115800)]
    public class M20111206115800_AddInsertNewRoute : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Admin.SAddInsertNewRouteSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewRoute"; }
        }
    }
}
