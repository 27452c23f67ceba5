/*
 * Runs the Audits resource script
 * SUpdateInsertNewAuditChecklistTemplateQuestionWithPredefinedResponseData; migration
 * 20110614122256 executes this resource again.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602123940)]
    public class M20110602123940_UpdateInsertNewAuditChecklistTemplateQuestionWithPredefinedReponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateInsertNewAuditChecklistTemplateQuestionWithPredefinedResponseData);
        }

        /// <summary>
        /// Down is empty, so a rollback leaves the script applied.
        /// </summary>
        public override void Down()
        {
        }
    }
}
