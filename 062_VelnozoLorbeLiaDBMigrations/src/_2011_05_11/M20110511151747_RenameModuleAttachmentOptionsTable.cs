using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    /// <summary>
    /// Rename ModuleAttachmentOptions Table 
    /// </summary>
    [Migration(20110511151747)]
    public class M20110511151747_RenameModuleAttachmentOptionsTable : Migration
    {
        /// <summary>
        /// Renames the table.
        /// </summary>
        public override void Up()
        {
            // The rename runs as a resource script, and the steps that follow refer to the table
            // by its new name.
            Database.ExecuteNonQuery(Attachments.SRenameModuleAttachmentOptionsTable);

        }

        /// <summary>
        /// Nothing to reverse. 
        /// </summary>
        public override void Down()
        {
        }
    }
}
