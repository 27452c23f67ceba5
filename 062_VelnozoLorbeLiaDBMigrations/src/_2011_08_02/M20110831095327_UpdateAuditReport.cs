/*
 * Fetches the audit report ID and compares that ReportItem's BinaryStream with the original audit
 * report resource. It runs the update script only when CompareCompressed returns true.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_02
{
    [Migration(20110831095327)]
    public class M20110831095327_UpdateAuditReport : Migration
    {
        public override void Up()
        {
            object result = Database.ExecuteScalar(Resources.Audits.SSelectAuditReportID);
            // Nothing happens unless ExecuteScalar returns an int above zero. Null, DBNull and
            // other types fail the is check.
            if (result is int && (int)result > 0)
            {
                if (BinaryColumnDataComparer.CompareCompressed(Database,
                    string.Format("SELECT BinaryStream FROM ReportItem WHERE ID = {0}", result),
                    Resources.Audits.AuditReportOriginal))
                {
                    // For example, an ID of 3 produces "WHERE ID = 3" in the comparison query and
                    // fills {0} with 3 in the update script.
                    Database.ExecuteNonQuery(string.Format(Resources.Audits.SUpdateAuditReport, result));
                }
            }
        }

        public override void Down()
        {
        }
    }
}
