/*
 * Adds the incident owner recipient to the OccurrenceAccepted message through the shared helper,
 * which inserts nothing if either of its lookups fails.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_11
{
    [Migration(20110811093103)]
    public class M20110811093103_AddOccurrenceIncidentOwnerRecipientToOccurrenceAcceptedMessageBC8129 : Migration
    {
        public override void Up()
        {
            OccurrenceMessageIncidentOwnerRecipientMigrator.PerformMigration(Database, "OccurrenceAccepted");
        }

        public override void Down()
        {
        }
    }
}
