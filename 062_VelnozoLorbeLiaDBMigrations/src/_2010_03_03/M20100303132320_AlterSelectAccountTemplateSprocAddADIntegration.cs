/*
 * Executes the Admin script SAlterSelectAccountTemplateSprocAddADIntegrationColumn once as a
 * non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303132320)]
    public class M20100303132320_AlterSelectAccountTemplateSprocAddADIntegration : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Versioned after 20100303125209, so the ActiveDirectorySecurityIntegrationEnabled
            // column has been added before this runs.
            Database.ExecuteNonQuery(Resources.Admin.SAlterSelectAccountTemplateSprocAddADIntegrationColumn);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
