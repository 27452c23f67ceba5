/*
 * Up runs the Documents resource SQL for selecting approval items as one non-query command. Down
 * is empty, so rolling back does not restore anything.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_12_10
{
    [Migration(20101210150757)]
    public class M20101210150757_UpdateSelectApprovalItemsSprocsBC7546 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Documents.SAlterSelectApprovalItemsSprocBC7546);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
