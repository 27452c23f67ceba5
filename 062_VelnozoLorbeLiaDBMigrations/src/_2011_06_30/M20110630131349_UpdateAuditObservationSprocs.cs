/*
 * Runs four Audits resource scripts in turn, one each for the observation insert, select-by-key,
 * select-by-audit and update procedures.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_30
{
    [Migration(20110630131349)]
    public class M20110630131349_UpdateAuditObservationSprocs : Migration
    {
        public override void Up()
        {
            // Each call is a separate batch. An exception from one stops Up before the later
            // scripts run.
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewAuditObservation);
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditObservationByPK);
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditObservationsByAuditIDOnAuditID);
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditObservationByPK);
        }

        public override void Down()
        {
        }
    }
}
