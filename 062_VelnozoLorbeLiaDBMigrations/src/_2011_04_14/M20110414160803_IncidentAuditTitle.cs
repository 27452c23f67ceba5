/*
 * Inserts CustomFieldInfo row 302 with path Incident.Audit under module key 1 and every flag 0,
 * with identity insert switched on around the insert so the given ID is kept.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_04_14
{
    using System.Data.SqlClient;
    using Migrator.Framework;
    using Resources;

    [Migration(20110414160803)]
    public class M20110414160803_IncidentAuditTitle : Migration
    {
        public override void Up()
        {
            // The on and off statements must bracket the insert: while identity insert is off, an
            // explicit ID is rejected, and only one table per session may have it on.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, 
                "CustomFieldInfo"));
            // The strings map to the columns by position: "302" is ID, "Incident.Audit" is Path
            // and "1" is ModuleKey.
            Database.Insert("CustomFieldInfo",
                            new[]
                                {
                                    "ID",
                                    "Path",
                                    "ModuleKey",
                                    "IsReportable",
                                    "IsDefaultReportable",
                                    "IsCustomisable",
                                    "IsCollection",
                                    "CanQuickAdd"
                                },
                            new[] { "302", "Incident.Audit", "1", "0", "0", "0", "0", "0" });
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff,
                "CustomFieldInfo"));
        }

        public override void Down()
        {
        }
    }

}
