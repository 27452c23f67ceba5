/*
 * Executes the StandardEventTemplates script
 * UpdateInsertNewStandardEventTemplateAddPriorityAndDepartment once as a non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305102121)]
    public class M20100305102121_UpdateInsertNewStandardEventTemplateSproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs after both column migrations, 20100305100248 and 20100305100634.
            Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdateInsertNewStandardEventTemplateAddPriorityAndDepartment);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
