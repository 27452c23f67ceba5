/*
 * Executes the StandardEventTemplates script
 * UpdateSelectStandardEventTemplateAddPriorityAndDepartment once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305102016)]
    public class M20100305102016_UpdateStandardEventTemplateSelectByPK : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Versioned after 20100305100248 and 20100305100634, so the PriorityID and
            // DepartmentID columns exist when it runs.
            Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdateSelectStandardEventTemplateAddPriorityAndDepartment);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
