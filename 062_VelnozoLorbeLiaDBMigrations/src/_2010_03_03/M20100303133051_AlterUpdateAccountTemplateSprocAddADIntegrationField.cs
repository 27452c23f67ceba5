/*
 * Executes the Admin script SAlterUpdateAccountTemplateSprocAddADIntegrationField once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303133051)]
    public class M20100303133051_AlterUpdateAccountTemplateSprocAddADIntegrationField : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Follows 20100303132320, which applies the matching select-side script. Both run
            // after 20100303125209 adds the column.
            Database.ExecuteNonQuery(Resources.Admin.SAlterUpdateAccountTemplateSprocAddADIntegrationField);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
