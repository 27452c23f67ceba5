/*
 * Runs the Admin script for UpdateCustomBrandingByPK, then the base Up, which reads that name
 * through SprocName; the table it writes is created by 20120724085338.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_24
{
    [Migrator.Framework.Migration(20120724141327)]
    public class M20120724141327_AddUpdateCustomBrandingSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddUpdateCustomBrandingByPKSProc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateCustomBrandingByPK"; }
        }
    }
}
