/*
 * Grants a Permission row for object function 803 to the static role named System Wide Access, but
 * only when a lookup for that role returns a value.
 */
using Migrator.Framework;
using Constraints = Velnozo.LorbeLia.DBMigrations.Resources.Constraints;

// ReSharper disable CheckNamespace
namespace Velnozo.LorbeLia.DBMigrations._5_2_2010
// ReSharper restore CheckNamespace
{
    [Migration(20100205145344)]
    public class M20100205145344_AddOwnershipReassignPermission : Migration
    {
        public override void Up()
        {
            // ExecuteScalar returns the first column of the first row, or null when the query
            // finds no row.
            var swAccessStaticRoleID =
                Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "System Wide Access"));

            if (swAccessStaticRoleID != null)
            {
                // The role ID is turned into a string because Insert takes string values.
                Database.Insert("Permission",
                                new[] {"ObjectFunctionID", "InstanceKey", "RoleType", "AppliesToStaticRoleID"},
                                new[] {"803", "-1", "3", swAccessStaticRoleID.ToString()});
            }
        }

        public override void Down()
        {
        }
    }
}
