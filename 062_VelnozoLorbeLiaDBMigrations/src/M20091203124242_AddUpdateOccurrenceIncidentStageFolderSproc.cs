/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning UpdateOccurrenceIncidentStageFolderByPK.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203124242)]
    public class M20091203124242_AddUpdateOccurrenceIncidentStageFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddUpdateOccurrenceIncidentStageFolderSproc);

            // The inherited Up runs only after the resource script has executed.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateOccurrenceIncidentStageFolderByPK"; }
        }
    }
}
