/*
 * Migration 20120807154603 runs the SQL text in
 * Security.SUpdatedGetDeputisedPermissionsSprocRemoveObjectType; Down is empty, so a rollback
 * leaves the updated procedure in place.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_07
{
    [Migration(20120807154603)]
    public class M20120807154603_UpdateSecurityGetDeputisedPermissionsSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Security.SUpdatedGetDeputisedPermissionsSprocRemoveObjectType);
        }

        public override void Down()
        {
        }
    }
}
