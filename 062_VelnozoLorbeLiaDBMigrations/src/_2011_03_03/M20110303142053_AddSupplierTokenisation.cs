/*
 * Inserts CustomFieldInfo row 297 with path Supplier, module key 6 and all flags 0, supplying the
 * ID explicitly. Down deletes rows by ID.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_03_03 
{
	using Migrator.Framework;
	using Resources;

    [Migration(20110303142053)]
	public class M20110303142053_AddSupplierTokenisation : Migration
	{
		public override void Up()
		{
            // Identity insert is switched on, with the table name formatted into the Constraints
            // statement, so the explicit ID 297 is stored rather than a generated one.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, 
                "CustomFieldInfo"));
            // Values match the column list by position, so "6" goes to ModuleKey and the five
            // trailing "0" values go to the flag columns.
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
                            new[] {"297", "Supplier", "6", "0", "0", "0", "0", "0"});
            // Identity insert is switched off again because SQL Server allows it on for only one
            // table per session.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff,
                "CustomFieldInfo"));
		}

        public override void Down()
		{
            Database.Delete("CustomFieldInfo", "ID", "297");
            Database.Delete("CustomFieldInfo", "ID", "298");
		}

	}
}
