/*
 * Registers an Audit.TargetDate entry in CustomFieldInfo under module key 2, with all five flag
 * columns set to 0.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_17
{
    [Migration(20110817092927)]
    public class M20110817092927_AddAuditTargetDateCustomField : Migration
    {
        public override void Up()
        {
            // Each value is passed as a string and placed into the column listed at the same
            // position, so the two arrays must stay aligned.
            Database.Insert(
                "CustomFieldInfo",
                new[]
                {
                    "Path",
                    "ModuleKey",
                    "IsReportable",
                    "IsDefaultReportable",
                    "IsCustomisable",
                    "IsCollection",
                    "CanQuickAdd"
                },
                new[] { "Audit.TargetDate", "2", "0", "0", "0", "0", "0" }
                );
        }

        public override void Down()
        {
        }
    }
}
