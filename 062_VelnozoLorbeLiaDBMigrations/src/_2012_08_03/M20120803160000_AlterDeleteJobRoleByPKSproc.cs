/*
 * Migration 20120803160000 runs the SQL text in JobRoles.SAlterDeleteJobRoleByPKSproc; Down is
 * empty, so a rollback leaves the altered procedure unchanged.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    [Migration(20120803160000)]
    public class M20120803160000_AlterDeleteJobRoleByPKSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(JobRoles.SAlterDeleteJobRoleByPKSproc);
        }

        public override void Down()
        {
        }
    }
}
