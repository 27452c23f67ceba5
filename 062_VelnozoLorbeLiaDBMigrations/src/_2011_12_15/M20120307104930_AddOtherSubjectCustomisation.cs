/*
 * Adds one CustomFieldInfo row with the fixed ID 311 for the OtherSubject path in module 2, with
 * every flag set to 0, and deletes that row by ID on rollback.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_15
{
    [Migration(20120307104930)]
    public class M20120307104930_AddOtherSubjectCustomisation : Migration
    {
        public override void Up()
        {
            // The explicit ID is inserted between the identity-insert on and off statements, each
            // formatted for this table.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));
            Database.Insert("CustomFieldInfo", new string[8] { "ID", "Path", "ModuleKey", "IsReportable", "IsDefaultReportable", "IsCustomisable", "IsCollection", "CanQuickAdd" }
                    , new string[8] { "311", "OtherSubject", "2", "0", "0", "0", "0", "0" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
        }

        public override void Down()
        {
            Database.Delete("CustomFieldInfo", "ID", "311");
        }
    }
}
