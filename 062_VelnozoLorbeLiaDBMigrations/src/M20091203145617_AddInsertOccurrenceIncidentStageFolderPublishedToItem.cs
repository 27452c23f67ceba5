/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning
 * InsertNewOccurrenceIncidentStageFolderPublishedToItem.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203145617)]
    public class M20091203145617_AddInsertOccurrenceIncidentStageFolderPublishedToItem : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddInsertOccurrenceIncidentStageFolderPublishedToItemSproc);

            // The inherited Up runs only after the resource script has executed.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentStageFolderPublishedToItem"; }
        }
    }
}
