/*
 * Registers an Audit.AgreedOn entry in CustomFieldInfo under module key 2, with the reportable,
 * customisable, collection and quick-add flags all 0.
 */
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2011_08_15
{
    [Migration(20110815155233)]
    public class M20110815155233_AddAuditAcceptedOnCustomField : Migration
    {
        public override void Up()
        {
            // Values are strings placed into the columns at matching positions, so the Path value
            // lines up with the first column name.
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
                new[] { "Audit.AgreedOn", "2", "0", "0", "0", "0", "0" }
                );

        }

        public override void Down()
        {
        }
    }
}
