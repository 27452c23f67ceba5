/*
 * Executes the Attachments script SAlterUpdateOccurrenceSprocUseFileData once as a non-query
 * command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309084443)]
    public class M20100309084443_AlterUpdateOccurrenceAttachmentItemSprocUseFileData : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // By version, this is the first of three migrations that run Attachments scripts.
            Database.ExecuteNonQuery(Resources.Attachments.SAlterUpdateOccurrenceSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
