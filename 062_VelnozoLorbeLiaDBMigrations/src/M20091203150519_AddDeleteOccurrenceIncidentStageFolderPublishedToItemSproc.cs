/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning
 * DeleteOccurrenceIncidentStageFolderPublishedToItemByPK.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203150519)]
    public class M20091203150519_AddDeleteOccurrenceIncidentStageFolderPublishedToItemSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddDeleteOccurrenceIncidentStageFolderPublishedToItemSproc);

            // If the resource script throws, the inherited Up is never reached.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentStageFolderPublishedToItemByPK"; }
        }
    }
}
