/*
 * Looks up the static role named System Wide Access through a resource query. It then grants that
 * role a Permission for object function 1056, instance -1 and role type 3. Rollback is empty.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using System;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_27
{
    [Migration(20120327140000)]
    public class M20120327140000_AddLocationQuickAddToSystemWideAccess : Migration
    {
        public override void Up()
        {
            object permId = Database.ExecuteScalar(String.Format(Constraints.SStaticRoleNameQuery, "System Wide Access"));
            // When no such role exists the scalar is null, so the insert is skipped and the
            // migration still completes.
            if (permId != null)
            {
                Database.Insert("Permission",
                    new[] { "ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID" },
                    new[] { "1056", "-1", "3", permId.ToString() }
                );
            }
        }

        public override void Down()
        {
        }
    }
}
