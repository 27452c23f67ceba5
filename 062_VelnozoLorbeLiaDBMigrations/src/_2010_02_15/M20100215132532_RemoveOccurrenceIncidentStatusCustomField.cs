using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_02_15
{
    /// <summary>
    /// Remove Occurrence.IncidentStatus Custom Field
    /// </summary>
    [Migration(20100215132532)]
    public class M20100215132532_RemoveOccurrenceIncidentStatusCustomField : Migration
    {
        /// <summary>
        /// Nothing to run down.
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Runs up method.
        /// </summary>
        public override void Up()
        {
            // Labels are deleted before their parent row because they point to it through
            // CustomFieldInfoID.
            Database.Delete("CustomFieldLabel", "CustomFieldInfoID", "284");
            // Removing the info row after its labels keeps the reference order; with no copy kept,
            // Down cannot restore it.
            Database.Delete("CustomFieldInfo", "ID", "284");
        }
    }
}
