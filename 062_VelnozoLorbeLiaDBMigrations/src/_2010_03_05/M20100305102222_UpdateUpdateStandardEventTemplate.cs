/*
 * Executes the StandardEventTemplates script
 * UpdateUpdateStandardEventTemplateSprocAddPriorityAndDepartment once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305102222)]
    public class M20100305102222_UpdateUpdateStandardEventTemplate : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // By version, this is the third of the priority-and-department script migrations,
            // after the select and insert ones.
            Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdateUpdateStandardEventTemplateSprocAddPriorityAndDepartment);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
