/*
 * Runs the Audits resource script that alters the update-by-key procedure for audit checklist
 * questions. Down leaves it in place.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_07
{
    [Migration(20110707205312)]
    public class M20110707205312_AlterUpdateAuditChecklistQuestionByPK_BC8171 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterUpdateAuditChecklistQuestionByPK_BC8171);
        }

        public override void Down()
        {
        }
    }
}
