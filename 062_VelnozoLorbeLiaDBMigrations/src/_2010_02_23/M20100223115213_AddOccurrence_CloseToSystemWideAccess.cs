/*
 * Grants the System Wide Access static role a Permission row with ObjectFunctionID 4020. The role
 * ID comes from the formatted name query. When ExecuteScalar finds no row it returns null and
 * nothing is inserted.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223115213)]
	public class M20100223115213_AddOccurrence_CloseToSystemWideAccess: Migration
	{
		public override void Up()
		{
			var staticRoleId = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "System Wide Access"));
			if(staticRoleId != null)Database.Insert("Permission", new[] {"ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID"},new[] {"4020", "-1", "3", staticRoleId.ToString()});
		}

		public override void Down()
		{
		}
	}
}
