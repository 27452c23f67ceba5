/*
 * Runs the Audits resource script
 * SUpdateSelectAuditChecklistTemplateQuestionByAuditChecklistTemplateIDWithPredefinedResponseData
 * as one non-query command when this version is applied.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602132510)]
    public class M20110602132510_UpdateSelectAuditChecklistTemplateQuestionByAuditChecklistTemplateIDWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateSelectAuditChecklistTemplateQuestionByAuditChecklistTemplateIDWithPredefinedResponseData);
        }

        /// <summary>
        /// Down is empty, so a rollback leaves the script applied.
        /// </summary>
        public override void Down()
        {
        }
    }
}
