/*
 * Alters SelectAuditChecklistQuestionByChecklistID from a resource script so it covers the
 * predefined responses; Down is empty, so rollback keeps the change.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_31
{
    [Migration(20110531145706)]
    public class M20110531145706_UpdateSelectAuditChecklistQuestionByChecklistIDAddPredefinedResponses : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterSelectAuditChecklistQuestionByChecklistIDAddPredefinedResponse);
        }

        public override void Down()
        {
        }
    }
}
