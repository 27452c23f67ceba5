/*
 * Sends the Attachments resource SQL for person training event attachment items as one non-query
 * command when upgrading. Downgrading runs nothing, so the change stays in place.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309101925)]
    public class M20100309101925_AlterUpdatePersonTrainingEventAttachmentItemSprocUseFileData : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SAlterUpdatePersonTrainingEventAttachmentItemSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
