/*
 * Migration 20120808112556 grants EXECUTE on the function created by migration 20120806113317 to
 * LorbeLiaAppUser, so it must run after that migration; Down does not revoke it.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_07
{
    [Migration(20120808112556)]
    public class M20120808112556_GrantExecutePermissionOnGetLatestRevisionID : Migration
    {
        public override void Up()
        {
            // The statement is written inline here rather than built with
            // MigrationConstants.GetGrantSprocPermissionStatement, though it names the same
            // principal.
            Database.ExecuteNonQuery("GRANT EXECUTE ON dbo.[GetLatestRevisionIDForDocument] TO LorbeLiaAppUser");
        }

        public override void Down()
        {
        }
    }
}
