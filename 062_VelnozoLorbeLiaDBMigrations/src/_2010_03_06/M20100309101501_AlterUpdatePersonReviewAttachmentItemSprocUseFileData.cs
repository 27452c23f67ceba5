/*
 * Up runs the SQL held in the Attachments resource entry for person review attachment items as one
 * command. The empty Down leaves the database unchanged on rollback.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309101501)]
    public class M20100309101501_AlterUpdatePersonReviewAttachmentItemSprocUseFileData : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SAlterUpdatePersonReviewAttachmentItemSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
