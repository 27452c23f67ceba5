/*
 * Executes the Admin script SAlterSelectApplicationServerSettingsAddADIntegrationField once as a
 * non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303144742)]
    public class M20100303144742_AlterApplicationServerSettingsSprocAddADIntegrationField : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after 20100302124722, whose script also targets the application server
            // settings, because its version number is larger.
            Database.ExecuteNonQuery(Resources.Admin.SAlterSelectApplicationServerSettingsAddADIntegrationField);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
