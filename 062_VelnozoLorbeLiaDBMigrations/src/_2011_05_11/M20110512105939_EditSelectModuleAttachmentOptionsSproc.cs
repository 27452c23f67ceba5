using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    /// <summary>
    /// Updates the Sproc to return the ID
    /// </summary>
    [Migration(20110512105939)]
    public class M20110512105939_EditSelectModuleAttachmentOptionsSproc : Migration
    {
        /// <summary>
        /// Edits the sproc.
        /// </summary>
        public override void Up()
        {
            // A later edit of the same procedure that makes it return the ID; it must run after
            // the earlier edit, whose body it replaces.
            Database.ExecuteNonQuery(Attachments.SEditSprocToReturnIDSelectModuleAttachmentOptions);
        }

        /// <summary>
        /// Nothing To Reverse
        /// </summary>
        public override void Down()
        {
        }

    }
}
