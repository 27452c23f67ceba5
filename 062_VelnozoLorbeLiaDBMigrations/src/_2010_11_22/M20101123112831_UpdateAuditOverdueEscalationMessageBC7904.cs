/*
 * Runs BinaryColumnDataComparer.Compare against the audit overdue escalation message body, using
 * the Messaging select query and resource value. When it returns true, Up executes the Messaging
 * update script; when false, nothing changes.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_22
{
    [Migration(20101123112831)]
    public class M20101123112831_UpdateAuditOverdueEscalationMessageBC7904 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            if (BinaryColumnDataComparer.Compare(Database, Messaging.SAuditOverdueEscalationMessageSelectBodyQuery, Messaging.AuditOverdueEscalationMessageBodyDefectiveBC7904))
            {
                Database.ExecuteNonQuery(Messaging.UpdatedAuditOverdueEscalationMessageBodyBC7904);
            }
        }

        public override void Down()
        {
        }

        #endregion
    }
}
