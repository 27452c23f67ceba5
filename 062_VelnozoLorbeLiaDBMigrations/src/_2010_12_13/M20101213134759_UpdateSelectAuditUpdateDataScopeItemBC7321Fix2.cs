/*
 * Runs the Audits resource script for the audit update data select procedure through
 * ExecuteNonQuery when upgrading. The downgrade step is empty.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_12_13
{
    [Migration(20101213134759)]
    public class M20101213134759_UpdateSelectAuditUpdateDataScopeItemBC7321Fix2 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.SAlterSelectAuditUpdateDataSprocBC7321Fix2);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
