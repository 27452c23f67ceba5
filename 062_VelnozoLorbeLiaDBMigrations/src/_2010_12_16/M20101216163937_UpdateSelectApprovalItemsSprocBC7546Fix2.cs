/*
 * Up executes the Documents resource SQL for selecting approval items as one command. Down has no
 * body, so the result is kept after rollback.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_12_16
{
    [Migration(20101216163937)]
    public class M20101216163937_UpdateSelectApprovalItemsSprocBC7546Fix2 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Documents.SAlterSelectApprovalItemsSprocBC7546Fix2);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
