/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning
 * SelectOccurrenceIncidentStageFolderStagesByFolderID.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203135622)]
    public class M20091203135622_AddSelectOccurrenceIncidentStageFolderStagesSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddSelectOccurrenceIncidentStageFolderStagesSproc);

            // If the resource script throws, the inherited Up is never reached.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectOccurrenceIncidentStageFolderStagesByFolderID"; }
        }
    }
}
