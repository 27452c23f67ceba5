/*
 * Inserts one CustomFieldInfo row with the fixed ID 310 and path Occurrence.Location, and Down
 * deletes that row by the same ID.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_15
{
    using Migrator.Framework;

    [Migration(20111215104930)]
    public class M20111215104930_AddLocationCustomisation : Migration
    {
        public override void Up()
        {
            // Identity insert is switched on so the explicit ID can be written, then switched off
            // again. If Insert throws, the off step is skipped.
            this.Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));
            Database.Insert("CustomFieldInfo",
                            new[] { "ID", "Path", "ModuleKey", "IsReportable", "IsDefaultReportable", "IsCustomisable", "IsCollection", "CanQuickAdd" },
                            new[] { "310", "Occurrence.Location", "13", "0", "0", "0", "0", "0" });
            this.Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
        }

        public override void Down()
        {
            Database.Delete("CustomFieldInfo", "ID", "310");
        }
    }
}
