/*
 * Grants the Incidents (Full Access) static role a Permission row with ObjectFunctionID 5053. The
 * role ID comes from the formatted name query. If ExecuteScalar returns null because no role row
 * exists, the insert is skipped.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_25
{
    [Migration(20100225122511)]
    public class M20100225122511_AddIncidentDocumentLaunchToIncidentFullAccessGroup : Migration
    {

        public override void Up()
        {
            var staticRoleId = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "Incidents (Full Access)"));
            if (staticRoleId != null) Database.Insert("Permission", new[] { "ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID" }, new[] { "5053", "-1", "3", staticRoleId.ToString() });
        }

        public override void Down()
        {
        }
        
    }
}
