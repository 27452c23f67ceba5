/*
 * Inserts CustomFieldInfo row 300 for path Person.Number under module key 5 with every flag 0.
 * Down uses that explicit ID to delete the row again.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_03_03 
{
	using System.Data.SqlClient;
	using Migrator.Framework;
	using Resources;

    [Migration(20110303142216)]
	public class M20110303142216_PeopleNumberCustomisation : Migration
	{
        public override void Up()
		{
            // Identity insert on CustomFieldInfo must be on for this insert, otherwise the
            // explicit ID 300 is rejected instead of a generated value being used.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, 
                "CustomFieldInfo"));
            // Each value string lines up with the column at the same position: "300" is ID,
            // "Person.Number" is Path and "5" is ModuleKey.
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
                            new[] {"300", "Person.Number", "5", "0", "0", "0", "0", "0"});
            // Identity insert is switched back off, because SQL Server keeps it on for only one
            // table per session at a time.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff,
                "CustomFieldInfo"));
		}

        public override void Down()
		{
            Database.Delete("CustomFieldInfo", "ID", "300");
		}

	}
}
