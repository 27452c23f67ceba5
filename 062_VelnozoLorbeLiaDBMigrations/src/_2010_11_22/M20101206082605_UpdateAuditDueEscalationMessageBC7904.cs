/*
 * Compares the audit due escalation message body through BinaryColumnDataComparer.Compare with the
 * Messaging query and resource value. The Messaging update script runs only on true, so a body
 * that fails the check is left alone.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_22
{
    [Migration(20101206082605)]
    public class M20101206082605_UpdateAuditDueEscalationMessageBC7904 : Migration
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
