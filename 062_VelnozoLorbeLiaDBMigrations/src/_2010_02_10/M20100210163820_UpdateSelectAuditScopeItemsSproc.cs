/*
 * Runs the Resources.Audits script SAlterSelectAuditScopeItemsSproc on Up. Down has no body, so
 * rolling back changes nothing.
 */
using Migrator.Framework;
using Resources=  Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_10
{
    [Migration(20100210163820)]
    public class M20100210163820_UpdateSelectAuditScopeItemsSproc : Migration
    {
        public override void Up()
        {
            // ExecuteNonQuery sends the whole resource text as one command.
            Database.ExecuteNonQuery(Resources.Audits.SAlterSelectAuditScopeItemsSproc);
        }

        public override void Down()
        {
            
        }
    }
}
