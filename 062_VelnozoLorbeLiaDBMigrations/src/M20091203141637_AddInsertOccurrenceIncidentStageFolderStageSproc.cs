/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning InsertNewOccurrenceIncidentStageFolderStage.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203141637)]
    public class M20091203141637_AddInsertOccurrenceIncidentStageFolderStageSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddInsertOccurrenceIncidentStageFolderStageSproc);

            // The inherited Up runs only after the resource script has executed.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentStageFolderStage"; }
        }
    }
}
