/*
 * Runs the Audits resource script that updates the audit update data procedure. Down makes no
 * change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_28
{
    [Migration(20110728154035)]
    public class M20110728154035_UpdateSelectAuditUpdateDataBC8169 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.UpdateSelectAuditUpdateDataBC8169);
        }

        public override void Down()
        {
        }
    }
}
