/*
 * Alters the insert procedure for new audit checklist questions again, with a resource script that
 * moves its response parameters; Down is empty.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_02
{
    [Migration(20110602101919)]
    public class M20110602101919_AlterInsertNewAuditChecklistQuestionSprocMoveResponseParameters : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterInsertNewAuditChecklistQuestionMoveResponseParameters);
        }

        public override void Down()
        {
        }
    }
}
