/*
 * Adds the incident owner recipient to the OccurrenceTransferred message through the shared
 * helper, which inserts nothing if its lookups fail.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_11
{
    [Migration(20110811105954)]
    public class M20110811105954_AddOccurrenceIncidentOwnerRecipientToOccurrenceTransferredMessageBC8129 : Migration
    {
        public override void Up()
        {
            OccurrenceMessageIncidentOwnerRecipientMigrator.PerformMigration(Database, "OccurrenceTransferred");
        }

        public override void Down()
        {
        }
    }
}
