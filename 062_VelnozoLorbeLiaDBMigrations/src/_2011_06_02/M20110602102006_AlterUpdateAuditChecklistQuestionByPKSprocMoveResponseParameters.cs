/*
 * Runs the Audits resource script SAlterUpdateAuditChecklistQuestionByPKMoveResponseParameters as
 * one non-query command; migration 20110614122256 runs the same resource again.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602102006)]
    public class M20110602102006_AlterUpdateAuditChecklistQuestionByPKSprocMoveResponseParameters : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditChecklistQuestionByPKMoveResponseParameters);
        }

        /// <summary>
        /// Down is empty, so a rollback leaves the script's effect in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
