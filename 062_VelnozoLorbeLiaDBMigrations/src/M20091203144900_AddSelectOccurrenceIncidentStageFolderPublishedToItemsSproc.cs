/*
 * Runs a SQL script from the OccurrenceIncidentStageFolders resources, then the inherited
 * sproc-migration Up, with SprocName returning
 * SelectOccurrenceIncidentStageFolderPublishedToItemsByFolderID.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20091203144900)]
    public class M20091203144900_AddSelectOccurrenceIncidentStageFolderPublishedToItemsSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentStageFolders.SAddSelectOccurrenceIncidentStageFolderPublishedToItemsSproc);

            // The inherited Up runs only after the resource script has executed.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectOccurrenceIncidentStageFolderPublishedToItemsByFolderID"; }
        }
    }
}
