/*
 * Runs the Audits resource script
 * SUpdateSelectAuditChecklistTemplateQuestionByPKWithPredefinedResponseData as one command when
 * this version is applied.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602132358)]
    public class M20110602132358_UpdateSelectAuditChecklistTemplateQuestionByPKWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateSelectAuditChecklistTemplateQuestionByPKWithPredefinedResponseData);
        }

        /// <summary>
        /// Down is empty, so a rollback leaves the script applied.
        /// </summary>
        public override void Down()
        {
        }
    }
}
