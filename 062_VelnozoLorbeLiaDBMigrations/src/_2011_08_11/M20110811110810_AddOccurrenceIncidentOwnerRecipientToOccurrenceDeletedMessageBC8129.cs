/*
 * Adds the incident owner recipient to the OccurrenceDeleted message through the shared helper,
 * which skips the insert if either lookup fails.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_11
{
    [Migration(20110811110810)]
    public class M20110811110810_AddOccurrenceIncidentOwnerRecipientToOccurrenceDeletedMessageBC8129 : Migration
    {
        public override void Up()
        {
            OccurrenceMessageIncidentOwnerRecipientMigrator.PerformMigration(Database, "OccurrenceDeleted");
        }

        public override void Down()
        {
        }
    }
}
