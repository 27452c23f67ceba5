/*
 * Inserts CustomFieldInfo row 291 with Path Close and module key 13, with every flag column set to
 * "0". The explicit ID is written between the identity statements from Constraints, each formatted
 * with the table name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223131239)]
	public class M20100223131239_AddOccurrenceCloseCustomField : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));
			Database.Insert("CustomFieldInfo", new string[] { "ID", "Path", "ModuleKey", "IsReportable", "IsDefaultReportable", "IsCustomisable", "IsCollection", "CanQuickAdd" },new string[] { "291", "Close", "13", "0", "0", "0", "0", "0" });
			Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
		}

		public override void Down()
		{
		}
	}
}
