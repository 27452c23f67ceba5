/*
 * Creates the UpdateOccurrenceIncidentActionFolderByPK procedure from a resource script, then
 * grants permission on it; rolling back drops it through the base class.
 */
namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100113092339)]
    public class M20100113092339_AddUpdateOccurrenceIncidentActionFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddUpdateOccurrenceIncidentActionFolderSproc);
            // This runs after the create script because the grant fails if the procedure does not
            // exist yet.
            base.Up();
        }

        protected override string SprocName
        {
            get
            {
                return "UpdateOccurrenceIncidentActionFolderByPK";
            }
        }
    }
}
