/*
 * Runs six Audits resource scripts in the listed order, each as its own command. All six except
 * SUpdateUpdateBankQuestionByPKWithPredefinedResponseData were already run by migrations
 * 20110602102006, 20110602133036, 20110607145344 and 20110602123940.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_10
{
    [Migration(20110614122256)]
    public class M20110614122256_UpdateAuditChecklistQuestionSprocs : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterInsertNewAuditChecklistQuestionMoveResponseParameters);
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditChecklistQuestionByPKMoveResponseParameters);
            Database.ExecuteNonQuery(Resources.Audits.SUpdateUpdateAuditChecklistTemplateQuestionByPK);
            Database.ExecuteNonQuery(Resources.Audits.SUpdateUpdateBankQuestionByPKWithPredefinedResponseData);
            // Migration 20110607145344 ran this script with ANSI_NULLS OFF; no SET statement
            // precedes it here, so the session's current setting applies.
            Database.ExecuteNonQuery(Resources.Audits.SUpdateInsertNewBankQuestionWithPredefinedResponseData);
            Database.ExecuteNonQuery(Resources.Audits.SUpdateInsertNewAuditChecklistTemplateQuestionWithPredefinedResponseData);
        }

        /// <summary>
        /// Down is empty.
        /// </summary>
        public override void Down()
        {
        }
    }
}
