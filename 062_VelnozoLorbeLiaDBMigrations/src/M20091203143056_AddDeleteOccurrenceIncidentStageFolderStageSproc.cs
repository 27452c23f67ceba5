/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning DeleteOccurrenceIncidentStageFolderStageByPK.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203143056)]
    public class M20091203143056_AddDeleteOccurrenceIncidentStageFolderStageSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddDeleteOccurrenceIncidentStageFolderStageSproc);

            // The inherited Up runs only after the resource script has executed.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentStageFolderStageByPK"; }
        }
    }
}
