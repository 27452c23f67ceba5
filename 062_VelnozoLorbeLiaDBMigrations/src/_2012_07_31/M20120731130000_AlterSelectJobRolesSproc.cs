/*
 * Sends the JobRoles script for the select-job-roles procedure unchanged to ExecuteNonQuery; Up
 * makes no other change.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_31
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.JobRoles;
    [Migration(20120731130000)]
    public class M20120731130000_AlterSelectJobRolesSproc: Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectJobRolesSproc);
        }

        public override void Down()
        {
        }
    }
}
