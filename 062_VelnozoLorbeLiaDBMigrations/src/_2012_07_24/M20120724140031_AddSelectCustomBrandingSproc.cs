/*
 * Runs the Admin script for SelectCustomBrandingByPK, then the base Up, which reads that name
 * through SprocName; the table it reads is created by 20120724085338.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_24
{
    [Migrator.Framework.Migration(20120724140031)]
    public class M20120724140031_AddSelectCustomBrandingSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectCustomBrandingByPKSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectCustomBrandingByPK"; }
        }
    }
}
