/*
 * Looks up the audit checklist report's ReportItem ID and compares its stored BinaryStream with a
 * resource copy of the original report. It runs the update script only when CompareCompressed
 * returns true.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_02
{
    [Migration(20110802144238)]
    public class M20110802144238_UpdateAuditChecklistReport : Migration
    {
        public override void Up()
        {
            object result = Database.ExecuteScalar(Resources.Audits.SSelectAuditChecklistReportID);
            // A null, DBNull or non-integer result, or an ID of zero or less, ends Up without any
            // change and without raising an error.
            if (result is int && (int)result > 0)
            {
                if (BinaryColumnDataComparer.CompareCompressed(Database, 
                    string.Format("SELECT BinaryStream FROM ReportItem WHERE ID = {0}", result),
                    Resources.Audits.AuditChecklistOriginalReport))
                {
                    // For example, with an ID of 42 the comparison reads "SELECT BinaryStream FROM
                    // ReportItem WHERE ID = 42", and 42 also fills {0} in the update script.
                    Database.ExecuteNonQuery(string.Format(Resources.Audits.SUpdateAuditChecklistReport, result));
                }
            }
        }

        public override void Down()
        {
        }
    }
}
