/*
 * Executes the Attachments script SAlterUpdateOccurrenceIncidentAttachmentItemSprocUseFileData
 * once.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_06
{
    [Migration(20100309084945)]
    public class M20100309084945_AlterUpdateOccurrenceIncidentAttachmentItemSprocUseFileData : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Runs between 20100309084443 and 20100309085459, each of which runs its own
            // Attachments script as a separate command.
            Database.ExecuteNonQuery(Resources.Attachments.SAlterUpdateOccurrenceIncidentAttachmentItemSprocUseFileData);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
