/*
 * Executes the SLDAPLogin script and then the AddSprocMigration base Up, with SprocName returning
 * LDAPLogin.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_02
{
    [Migration(20100302143844)]
    public class M20100302143844_AddLDAPLoginSproc : AddSprocMigration
    {
        #region Migration Members

        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.ServiceSprocs.SLDAPLogin);
            // Same order as migration 20100302125050: the script runs first and base.Up second.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "LDAPLogin"; }
        }

        #endregion
    }
}
