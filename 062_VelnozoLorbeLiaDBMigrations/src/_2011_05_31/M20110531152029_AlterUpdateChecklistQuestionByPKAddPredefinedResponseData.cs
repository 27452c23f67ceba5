/*
 * Alters the update-by-key procedure for audit checklist questions from a resource script for
 * predefined response data; Down leaves it as altered.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_31
{
    [Migration(20110531152029)]
    public class M20110531152029_AlterUpdateChecklistQuestionByPKAddPredefinedResponseData : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterUpdateAuditChecklistQuestionByPKAddPredefinedResponseData);
        }

        public override void Down()
        {
        }
    }
}
