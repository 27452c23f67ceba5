/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning SelectOccurrenceIncidentStageFolderByPK.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203113648)]
    public class M20091203113648_AddSelectOccurrenceIncidentStageFolderSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddSelectOccurrenceIncidentStageFolderSproc);

            // The inherited Up runs only after the resource script has executed without throwing.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectOccurrenceIncidentStageFolderByPK"; }
        }
    }
}
