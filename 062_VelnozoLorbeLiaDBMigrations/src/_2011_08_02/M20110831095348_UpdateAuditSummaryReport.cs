/*
 * Gets the audit summary report ID, compares its stored BinaryStream with the original summary
 * report resource, and runs the update script only when CompareCompressed returns true.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_02
{
    [Migration(20110831095348)]
    public class M20110831095348_UpdateAuditSummaryReport : Migration
    {
        public override void Up()
        {
            object result = Database.ExecuteScalar(Resources.Audits.SSelectAuditSummaryReportID);
            // A missing, non-int or non-positive result leaves Up with no change and no error.
            if (result is int && (int)result > 0)
            {
                if (BinaryColumnDataComparer.CompareCompressed(Database,
                    string.Format("SELECT BinaryStream FROM ReportItem WHERE ID = {0}", result),
                    Resources.Audits.AuditSummaryOriginalReport))
                {
                    // The ID from the lookup, for example 9, fills {0} in the update script and
                    // also appears in the comparison query as "WHERE ID = 9".
                    Database.ExecuteNonQuery(string.Format(Resources.Audits.SUpdateAuditSummaryReport, result));
                }
            }
        }

        public override void Down()
        {
        }
    }
}
