/*
 * Runs the Messaging resource script that deletes incident owner recipients from occurrence
 * messages. Down does not restore them.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_10
{
    [Migration(20110810143242)]
    public class M20110810143242_DeleteIncidentOwnerRecipientFromOccurrenceMessages : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Messaging.SDeleteIncidentOwnerRecipientsFromOccurrenceMessages);
        }

        public override void Down()
        {
        }
    }
}
