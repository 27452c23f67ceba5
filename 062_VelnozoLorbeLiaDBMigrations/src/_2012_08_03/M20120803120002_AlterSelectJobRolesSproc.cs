/*
 * Migration 20120803120002 runs the SQL text held in
 * JobRoles.SAlterSelectJobRolesSproc20120803120002; Down is empty, so rolling back leaves the
 * altered procedure in place.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_03
{
    [Migration(20120803120002)]
    public class M20120803120002_AlterSelectJobRolesSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(JobRoles.SAlterSelectJobRolesSproc20120803120002);
        }

        public override void Down()
        {
        }
    }
}
