/*
 * Changes the Path text of three CustomFieldInfo rows chosen by ID, and Down writes their earlier
 * values back.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_09
{
    [Migration(20110609141205)]
    public class M20110609141205_UpdateChecklistQuestionResponseLabels : Migration
    {
        public override void Up()
        {
            // Each update matches one ID: for row 304, Up writes "Yes Response" and Down writes
            // back "Response_Yes"; if an ID is missing, that update changes no rows.
            Database.Update("CustomFieldInfo", new string[] {"Path"}, new string[] {"Yes Response"}, "ID = 304");
            Database.Update("CustomFieldInfo", new string[] {"Path"}, new string[] {"No Response"}, "ID = 305");
            Database.Update("CustomFieldInfo", new string[] {"Path"}, new string[] {"Partial Response"}, "ID = 306");
        }

        /// <summary>
        /// Down exactly reverses Up, so both must keep using the same three IDs.
        /// </summary>
        public override void Down()
        {
            Database.Update("CustomFieldInfo", new string[] {"Path"}, new string[] {"Response_Yes"}, "ID = 304");
            Database.Update("CustomFieldInfo", new string[] {"Path"}, new string[] {"Response_No"}, "ID = 305");
            Database.Update("CustomFieldInfo", new string[] {"Path"}, new string[] {"Response_Partial"}, "ID = 306");
        }
    }
}
