/*
 * Finds the Documents (Full Access) static role through the Constraints name query. It then adds a
 * Permission row for that role with ObjectFunctionID 355, InstanceKey -1 and RoleType 3.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_09
{
    [Migration(20100309105531)]
    public class M20100309105531_AddEditApproversPermissionToDocumentFullAccess : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            object id = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "Documents (Full Access)"));

            // A null scalar means no role by that name exists, so the insert is skipped without
            // raising an error.
            if (id != null)
            {
                Database.Insert("Permission",

                    new[] { "ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID" },
                    new[] { "355", "-1", "3", id.ToString() });
            }
        }

        public override void Down()
        {
        }

        #endregion
    }
}
