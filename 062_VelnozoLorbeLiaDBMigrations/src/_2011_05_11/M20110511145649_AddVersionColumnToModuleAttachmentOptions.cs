using System;
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    /// <summary>
    /// Add Version Column to the ModuleAttachmentOptions Table
    /// </summary>
    [Migration(20110511145649)]
    public class M20110511145649_AddVersionColumnToModuleAttachmentOptions : Migration
    {
        /// <summary>
        /// Adds the version column.
        /// </summary>
        public override void Up()
        {
            // Runs a script held in the Attachments resources; its text lives there, so any change
            // to what the column is made of belongs in that resource.
            Database.ExecuteNonQuery(Attachments.SAddVersionColumnModuleAttachmentOptions);
        }

        /// <summary>
        /// Nothing to reverse.
        /// </summary>
        public override void Down()
        {
        }
    }
}
