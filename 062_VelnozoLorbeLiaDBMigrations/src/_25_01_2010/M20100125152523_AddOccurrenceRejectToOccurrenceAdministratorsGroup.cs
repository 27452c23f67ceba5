/*
 * Looks up the static role named Occurrence Administrators. If the role is found, Up adds one
 * Permission row for it with fixed function, instance and role-type values. Down changes nothing.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._25_01_2010
{
    [Migration(20100125152523)]
    public class M20100125152523_AddOccurrenceRejectToOccurrenceAdministratorsGroup : Migration
    {
        public override void Up()
        {
            object wStaticRoleId = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "Occurrence Administrators"));
            // A null scalar skips the insert, so a database without this role still migrates
            // without error.
            if (wStaticRoleId != null)
            {
                Database.Insert("Permission", new string[] { "ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID" }, new string[] { "4019", "-1", "3", wStaticRoleId.ToString() });
            }
        }

        public override void Down()
        {
        }
    }
}
