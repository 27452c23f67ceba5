/*
 * Up runs the ServiceSprocs resource entry for the LDAP login procedure as one non-query command.
 * Down is empty, so the result stays after rollback.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_17
{
    [Migration(20100317091334)]
    public class M20100317091334_UpdateLDAPLoginSproc : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(ServiceSprocs.SUpdatedLDAPLogin2);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
