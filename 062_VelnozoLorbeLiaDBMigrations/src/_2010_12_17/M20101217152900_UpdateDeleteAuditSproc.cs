/*
 * Runs the Audits.SAlterDeleteAuditSproc resource script in one ExecuteNonQuery call; the
 * procedure change itself is defined entirely by that script.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_17
{
    [Migration(20101217152900)]
    public class M20101217152900_UpdateDeleteAuditSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterDeleteAuditSproc);
        }

        public override void Down()
        {
        }
    }
}
