/*
 * Checks the audit due escalation message body with BinaryColumnDataComparer.Compare, using the
 * Messaging select query and resource value. The Messaging update script runs only when the
 * comparison returns true.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_22
{
    [Migration(20101122133209)]
    public class M20101122133209_UpdateAuditDueEscalationMessageBC7904 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            if (BinaryColumnDataComparer.Compare(Database, Messaging.SAuditDueEscalationMessageSelectBodyQuery, Messaging.AuditDueEscalationMessageBodyDefectiveBC7904))
            {
                Database.ExecuteNonQuery(Messaging.UpdatedAuditDueEscalationMessageBC7904);
            }
        }

        public override void Down()
        {
        }

        #endregion
    }
}
