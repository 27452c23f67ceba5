/*
 * Runs the Audits resource script that alters the delete-audit-by-key procedure. Down makes no
 * change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_26
{
    [Migration(20110726125358)]
    public class M20110726125358_AlterDeleteAuditByPKSprocDeleteFindingsFirst : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAlterDeleteAuditByPKSproc);
        }

        public override void Down()
        {
        }
    }
}
