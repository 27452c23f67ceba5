/*
 * Registers an Audit.AgreedBy entry in CustomFieldInfo under module key 2, with every flag column
 * set to 0. Down does not delete the row.
 */
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2011_08_15
{
    [Migration(20110815155326)]
    public class M20110815155326_AddAuditAcceptedByCustomField : Migration
    {
        public override void Up()
        {
            // The two arrays pair up by index: the first column name gets the first value, and so
            // on, so both must stay seven long and in order.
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
                                  new[] { "Audit.AgreedBy", "2", "0", "0", "0", "0", "0" }
                              );

        }

        public override void Down()
        {
        }
    }
}
