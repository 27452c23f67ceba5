/*
 * Alters the insert procedure for new audit checklist questions from a resource script for
 * predefined response data; Down is empty and reverses nothing.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_31
{
    [Migration(20110531151154)]
    public class M20110531151154_UpdateInsertNewChecklistQuestionByPKAddPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterInsertNewAuditChecklistQuestionAddPredefinedResponseData);
        }

        public override void Down()
        {
        }
    }
}
