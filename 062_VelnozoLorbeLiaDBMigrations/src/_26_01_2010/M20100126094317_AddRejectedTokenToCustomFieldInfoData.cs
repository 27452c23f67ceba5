/*
 * Adds one CustomFieldInfo row with fixed ID 287, path Rejected, module key 13 and every flag
 * column set to 0. The insert is wrapped in the Constraints On and Off statements for that table.
 * Down deletes the row by ID.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._26_01_2010
{
    [Migration(20100126094317)]
    public class M20100126094317_AddRejectedTokenToCustomFieldInfoData : Migration
    {
        public override void Up()
        {
            // If the insert throws, execution never reaches the Off statement below.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));

            Database.Insert("CustomFieldInfo", new string[] { "ID", "Path", "ModuleKey", "IsReportable", "IsDefaultReportable", "IsCustomisable", "IsCollection", "CanQuickAdd" }, new string[] { "287", "Rejected", "13", "0", "0", "0", "0", "0" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
        }

        public override void Down()
        {
            // Deletion uses only the ID Up wrote, so it removes any row holding 287.
            Database.Delete("CustomFieldInfo", "ID", "287");
        }
    }
}
