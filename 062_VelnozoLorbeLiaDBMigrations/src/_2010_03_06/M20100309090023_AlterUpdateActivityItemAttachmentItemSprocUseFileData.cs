/*
 * Up sends the SQL text stored in the Attachments resource entry to the database as one non-query
 * command. Down is empty, so rolling back makes no change.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309090023)]
    public class M20100309090023_AlterUpdateActivityItemAttachmentItemSprocUseFileData : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SAlterUpdateActivityItemAttachmentItemSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
