/*
 * Conditionally rewrites the stored audit-overdue escalation message body. The comparer checks the
 * current body against a known resource value, and only on a match does an update script replace
 * it.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_20
{
    [Migration(20101220110554)]
    public class M20101220110554_UpdateAuditOverdueEscalationMessageBC7904 : Migration
    {
        public override void Up()
        {
            // The update runs only when Compare returns true, so any other stored body is left as
            // it is and a second run changes nothing.
            if (BinaryColumnDataComparer.Compare(Database, 
                Messaging.SAuditOverdueEscalationMessageSelectBodyQuery, 
                Messaging.UpdatedAuditOverdueEscalationMessageBodyDefectiveBC7904))
            {
                Database.ExecuteNonQuery(Messaging.UpdatedAuditOverdueEscalationBodyMessage2BC7904);
            }
        }

        public override void Down()
        {
        }
    }
}
