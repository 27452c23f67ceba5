/*
 * Executes the Admin resource script SReplaceAllowSingleSignOnFieldInUpdateAccountTemplateSproc as
 * one non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_02
{
    [Migration(20100302102304)]
    public class M20100302102304_AlterUpdateAccountTemplateSproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Versioned after 20100302101819, which runs the matching select-side script.
            Database.ExecuteNonQuery(Resources.Admin.SReplaceAllowSingleSignOnFieldInUpdateAccountTemplateSproc);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
