/*
 * Runs the Audits resource SUpdateUpdateAuditChecklistTemplateQuestionByPK; migration
 * 20110614122256 runs it again, so editing the resource changes both.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602133036)]
    public class M20110602133036_UpdateUpdateAuditChecklistTemplateQuestionByPKWithPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SUpdateUpdateAuditChecklistTemplateQuestionByPK);
        }

        /// <summary>
        /// Down is empty; a rollback keeps the change.
        /// </summary>
        public override void Down()
        {
        }
    }
}
