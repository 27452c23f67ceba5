/*
 * Sets LocationIsMandatory to 0 on zReportType rows where it is NULL. Rows already holding a value
 * are untouched, so running the statement again changes nothing.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_23
{
    [Migration(20120223102858)]
    public class M20120223102858_UpdateExistingDataSetMandatoryToFalseWhenNull : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("Update zReportType SET LocationIsMandatory = 0 WHERE LocationIsMandatory Is NULL");
        }

        public override void Down()
        {
           
        }
    }
}
