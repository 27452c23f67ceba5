/*
 * Executes the Escalation resource script for deleting an activity item folder by key through
 * ExecuteNonQuery. The downgrade step has no body.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_30
{
    [Migration(20101130105942)]
    public class M20101130105942_UpdateDeleteActivityItemFolderByPK : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Escalation.SUpdatedDeleteActivityItemFolderByPKBC7769);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
