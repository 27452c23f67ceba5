/*
 * Inserts CustomFieldInfo row 303 with path Audit.Title under module key 2 and all flags 0,
 * keeping the explicit ID by switching identity insert on for the insert.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_04_15
{
    using System.Data.SqlClient;
    using Migrator.Framework;
    using Resources;

    [Migration(20110415095058)]
    public class M20110415095058_AuditTitleCustomisation : Migration
    {
        public override void Up()
        {
            // Without identity insert on, SQL Server refuses the explicit value "303" for the
            // identity column.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn,
                "CustomFieldInfo"));
            // Column and value arrays pair by index, so "2" lands in ModuleKey and "0" in each of
            // the five flag columns.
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
                            new[] { "303", "Audit.Title", "2", "0", "0", "0", "0", "0" });
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff,
                "CustomFieldInfo"));
        }

        public override void Down()
        {
        }
    }

}
