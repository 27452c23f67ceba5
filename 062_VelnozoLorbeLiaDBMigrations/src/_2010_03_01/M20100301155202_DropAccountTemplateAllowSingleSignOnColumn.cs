/*
 * Drops the AllowSingleSignOn column from AccountTemplate.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_01
{
    [Migration(20100301155202)]
    public class M20100301155202_DropAccountTemplateAllowSingleSignOnColumn : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // This is versioned after 20100301153910, which converts the single-sign-on setting
            // into AuthenticationMode, so that conversion runs before the drop.
            Database.RemoveColumn("AccountTemplate", "AllowSingleSignOn");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
