using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_16
{
    /// <summary>
    /// Give the principal permissions in the LorbeLia - System Wide Access role to manage IncidentMandatoryFields.
    /// </summary>
    [Migration(20110516091215)]
    public class M20110516091215_AddManageIncidentMandatoryFieldsToSystemWideAccess : Migration
    {
        /// <summary>
        /// Ups this instance.
        /// </summary>
        public override void Up()
        {
            // Get the ID Of the System Wide Access role
            object id = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "System Wide Access"));

            // When no role has this name the scalar is null and no permission is added, so a
            // missing role is skipped without an error.
            if (id != null)
            {
                // Grants object function 109 for every instance (InstanceKey -1) to the static
                // role found above; the values are the ones this permission table expects.
                Database.Insert("Permission"
                                , new[]
				{
					"ObjectFunctionID", 
					"InstanceKey", 
					"RoleType", 
					"AppliesToStaticRoleID"
				}, new[]
                           {
                               "109", 
                               "-1", 
                               "3", 
                               id.ToString()
                           }
                    );
            }
        }

        /// <summary>
        /// Downs this instance.
        /// </summary>
        public override void Down()
        {
        }
    }
}
