/*
 * Inserts CustomFieldInfo row 301 for path Person.StartDate under module key 5 with every flag 0,
 * and Down deletes that row by ID 301.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_03_03 
{
	using System.Data.SqlClient;
	using Migrator.Framework;
	using Resources;

    [Migration(20110303142229)]
	public class M20110303142229_PeopleStartDateCustomisation : Migration
	{
		public override void Up()
		{
            // Identity insert is turned on so the fixed ID 301 is written as given, keeping it in
            // step with the ID that Down deletes.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, 
                "CustomFieldInfo"));
            // The value array follows the column list order, so "Person.StartDate" goes to Path
            // and the five "0" values fill the flag columns.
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
                            new[] {"301", "Person.StartDate", "5", "0", "0", "0", "0", "0"});
            // Identity insert is turned off right after the insert, since SQL Server allows it on
            // for only one table per session.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff,
                "CustomFieldInfo"));
			}

        public override void Down()
		{
            Database.Delete("CustomFieldInfo", "ID", "301");
		}

	}
}
