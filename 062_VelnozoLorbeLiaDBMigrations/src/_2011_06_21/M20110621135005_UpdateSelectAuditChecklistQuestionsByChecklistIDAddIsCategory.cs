/*
 * Runs the Audits resource script SAlterSelectAuditChecklistQuestionByChecklistIDAddIsCategory as
 * a single command; Down leaves it applied on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621135005)]
    public class M20110621135005_UpdateSelectAuditChecklistQuestionsByChecklistIDAddIsCategory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditChecklistQuestionByChecklistIDAddIsCategory);
        }

        public override void Down()
        {
        }
    }
}
