/*
 * Runs the Location resource script for Security_GetHierarchicalPath_yLocation, then calls the
 * AddSprocMigration base Up; the SprocName override returns that exact procedure name to the base
 * class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109121925 )]
    public class M20111109121925_AddSecurity_GetHierarchicalPath_yLocationSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Location.SAddSecurity_GetHierarchicalPath_yLocationSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "Security_GetHierarchicalPath_yLocation"; }
        }
    }
}
