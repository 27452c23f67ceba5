/*
 * Executes the Admin script SAlterSelectApplicationServerSettingsAddAuthenticationMode once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_02
{
    [Migration(20100302124722)]
    public class M20100302124722_AlterSelectApplicationServerSettingsSprocToAddAuthenticationMode : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after 20100301152101, which adds the AuthenticationMode column, because its
            // version number is larger.
            Database.ExecuteNonQuery(Resources.Admin.SAlterSelectApplicationServerSettingsAddAuthenticationMode);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
