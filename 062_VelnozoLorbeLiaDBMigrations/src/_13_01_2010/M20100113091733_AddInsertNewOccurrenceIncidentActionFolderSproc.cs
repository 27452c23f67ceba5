/*
 * Creates the InsertNewOccurrenceIncidentActionFolder procedure from a resource script and grants
 * permission on it; the base class drops it by the same name on rollback.
 */
namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100113091733)]
    public class M20100113091733_AddInsertNewOccurrenceIncidentActionFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddInsertOccurrenceIncidentActionFolderSproc);
            // The base grant uses SprocName, which must match the procedure the script has just
            // created.
            base.Up();
        }

        protected override string SprocName
        {
            get
            {
                return "InsertNewOccurrenceIncidentActionFolder";
            }
        }
    }
}
