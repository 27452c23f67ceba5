/*
 * Up runs the ServiceSprocs resource entry for LDAP authentication as one non-query command. Down
 * is empty, so rolling back leaves the procedure as Up set it.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_26
{
    [Migration(20100326095844)]
    public class M20100326095844_UpdateLDAPAuthenticationSproc : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(ServiceSprocs.SUpdatedLDAPLogin3);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
