/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning DeleteOccurrenceIncidentStageFolderByPK.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203134657)]
    public class M20091203134657_AddDeleteOccurrenceIncidentFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddDeleteOccurrenceIncidentStageFolderSproc);

            // The inherited Up runs only after the resource script has executed.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentStageFolderByPK"; }
        }
    }
}
