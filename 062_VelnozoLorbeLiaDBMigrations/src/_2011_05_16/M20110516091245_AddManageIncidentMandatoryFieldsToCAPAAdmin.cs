using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_16
{
    /// <summary>
    /// Add permissions to manage IncidentMandatoryFields to the CA/PA administrator role
    /// </summary>
    [Migration(20110516091245)]
    public class M20110516091245_AddManageIncidentMandatoryFieldsToCAPAAdmin : Migration
    {
        /// <summary>
        /// Ups this instance.
        /// </summary>
        public override void Up()
        {
            // Get the ID Of the CA/PA administrator role
            object id = Database.ExecuteScalar(string.Format(Constraints.SStaticRoleNameQuery, "CA/PA Administrator"));

            // If the role name is not found nothing is inserted, and the step still counts as
            // applied.
            if (id != null)
            {
                // Same grant as the System Wide Access step, here given to the CA/PA Administrator
                // role.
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
