/*
 * Adds the incident owner recipient to the OccurrenceEdited message through the shared helper,
 * which skips the insert if either of its lookups fails.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_11
{
    [Migration(20110811105049)]
    public class M20110811105049_AddOccurrenceIncidentOwnerRecipientToOccurrenceEditedMessageBC8129 : Migration
    {
        public override void Up()
        {
            OccurrenceMessageIncidentOwnerRecipientMigrator.PerformMigration(Database, "OccurrenceEdited");
        }

        public override void Down()
        {
        }
    }
}
