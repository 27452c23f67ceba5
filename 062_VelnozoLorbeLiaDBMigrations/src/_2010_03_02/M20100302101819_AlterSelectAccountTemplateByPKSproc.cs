/*
 * Executes the SReplaceAllowSingleSignOnFieldInSelectAccountTemplateSproc script from the Admin
 * resources once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_02
{
    [Migration(20100302101819)]
    public class M20100302101819_AlterSelectAccountTemplateByPKSproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after 20100301155202 drops AllowSingleSignOn, because its version number is
            // larger.
            Database.ExecuteNonQuery(Resources.Admin.SReplaceAllowSingleSignOnFieldInSelectAccountTemplateSproc);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
