/*
 * Grants the Occurrences (Full Access) static role a Permission row with ObjectFunctionID 4020.
 * When the role name query returns no row, ExecuteScalar gives null and the insert is skipped.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223133627)]
	public class M20100223133627_AddOccurrenceCloseToOccurrenceFullAccess : Migration
	{
		public override void Up()
		{
			var staticRoleId = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "Occurrences (Full Access)"));
			if (staticRoleId != null) Database.Insert("Permission", new[] { "ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID" }, new[] { "4020", "-1", "3", staticRoleId.ToString() });
		}

		public override void Down()
		{
		}
	}
}
