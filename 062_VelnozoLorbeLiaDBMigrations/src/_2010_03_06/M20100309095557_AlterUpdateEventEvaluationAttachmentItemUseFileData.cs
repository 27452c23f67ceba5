/*
 * Runs the Attachments resource script for event evaluation attachment items as a single non-query
 * command during Up. Down does nothing, so rollback keeps the change.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309095557)]
    public class M20100309095557_AlterUpdateEventEvaluationAttachmentItemUseFileData : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SAlterUpdateEventEvaluationAttachmentItemSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
