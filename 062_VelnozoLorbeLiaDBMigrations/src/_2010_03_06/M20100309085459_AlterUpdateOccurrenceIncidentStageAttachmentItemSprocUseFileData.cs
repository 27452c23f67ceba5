/*
 * Executes the Attachments script
 * SAlterUpdateOccurrenceIncidentStageAttachmentItemSprocUseFileData once as a non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309085459)]
    public class M20100309085459_AlterUpdateOccurrenceIncidentStageAttachmentItemSprocUseFileData : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // By version, this is the last of the three Attachments script migrations, after
            // 20100309084443 and 20100309084945.
            Database.ExecuteNonQuery(Resources.Attachments.SAlterUpdateOccurrenceIncidentStageAttachmentItemSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
