/*
 * Creates the SelectOccurrenceIncidentActionFolderByPK procedure from a resource script and then
 * grants permission on it; rollback drops it through the base class.
 */
namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100113090548)]
    public class M20100113090548_AddSelectOccurrenceIncidentActionFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddSelectOccurrenceIncidentActionFolderSproc);
            // Granting needs the procedure to exist, so the grant follows the create script.
            base.Up();
        }

        protected override string SprocName
        {
            get
            {
                return "SelectOccurrenceIncidentActionFolderByPK";
            }
        }
    }
}
