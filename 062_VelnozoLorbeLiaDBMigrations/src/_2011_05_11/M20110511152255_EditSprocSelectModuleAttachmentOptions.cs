using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    /// <summary>
    /// Edit the SelectModuleAttachmentOptions Sproc
    /// </summary>
    [Migration(20110511152255)]
    public class M20110511152255_EditSprocSelectModuleAttachmentOptions : Migration
    {
        /// <summary>
        /// Edits the sproc.
        /// </summary>
        public override void Up()
        {
            // Replaces the select procedure's body; it runs each time this version is applied, so
            // the script has to work against the current definition.
            Database.ExecuteNonQuery(Attachments.SEditSprocSelectModuleAttachmentOptions);
        }

        /// <summary>
        /// Nothing to reverse
        /// </summary>
        public override void Down()
        {
        }
    }
}
