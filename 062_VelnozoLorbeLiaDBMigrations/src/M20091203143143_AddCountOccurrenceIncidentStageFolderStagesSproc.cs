/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning CountOccurrenceIncidentStageFolderStages.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203143143)]
    public class M20091203143143_AddCountOccurrenceIncidentStageFolderStagesSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddCountOccurrenceIncidentStageFolderStages);

            // If the resource script throws, the inherited Up is never reached.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "CountOccurrenceIncidentStageFolderStages"; }
        }
    }
}
