/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning InsertNewOccurrenceIncidentStageFolder.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203115040)]
    public class M20091203115040_AddInsertNewOccurrenceIncidentStageFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddInsertOccurrenceIncidentStageFolderSproc);

            // If the resource script throws, the inherited Up is never reached.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentStageFolder"; }
        }
    }
}
