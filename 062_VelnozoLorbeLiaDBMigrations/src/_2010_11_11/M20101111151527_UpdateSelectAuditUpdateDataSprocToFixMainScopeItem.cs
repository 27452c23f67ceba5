/*
 * Runs the Audits resource script for the audit update data select procedure through
 * ExecuteNonQuery. Down does nothing, so the change remains after a rollback.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_11
{
    [Migration(20101111151527)]
    public class M20101111151527_UpdateSelectAuditUpdateDataSprocToFixMainScopeItem : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterSelectAuditUpdateDataScopeItemFix);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
