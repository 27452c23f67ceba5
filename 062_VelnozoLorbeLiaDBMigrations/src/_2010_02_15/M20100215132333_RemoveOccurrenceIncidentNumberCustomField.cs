using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_02_15
{
    /// <summary>
    /// Remove Occurrence.IncidentNumber Custom Field
    /// </summary>
    [Migration(20100215132333)]
    public class M20100215132333_RemoveOccurrenceIncidentNumberCustomField : Migration
    {
        /// <summary>
        /// Nothing to run down.
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Runs up method
        /// </summary>
        public override void Up()
        {
            // Labels are deleted first because they refer to the field info row through
            // CustomFieldInfoID.
            Database.Delete("CustomFieldLabel", "CustomFieldInfoID", "283");
            // The field info row goes last, after its labels; nothing is kept, so this removal
            // cannot be undone.
            Database.Delete("CustomFieldInfo", "ID", "283");
        }
    }
}
