/*
 * Runs an SQL script held in the Audits resources against the database when migrating up. Down
 * leaves the database as it is.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_28
{
    [Migration(20110628161806)]
    public class M20110628161806_AlterSelectAuditIncidentFindingByAuditIDAddRaisedFromQuestion : Migration
    {
        public override void Up()
        {
            // The script runs as one non-query batch, and its text comes from the resource class
            // rather than from this file.
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditIncidentFindingsByAuditIDAddRaisedFromQuestion);
        }

        public override void Down()
        {
            //do nothing.
        }
    }
}
