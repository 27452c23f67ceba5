/*
 * Executes the ServiceSprocs script SUpdatedLDAPLogin once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_04
{
    [Migration(20100304105005)]
    public class M20100304105005_UpdatedLDAPLoginsProc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Versioned after 20100302143844, which ran the first LDAPLogin script, so this one
            // always comes later.
            Database.ExecuteNonQuery(Resources.ServiceSprocs.SUpdatedLDAPLogin);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
