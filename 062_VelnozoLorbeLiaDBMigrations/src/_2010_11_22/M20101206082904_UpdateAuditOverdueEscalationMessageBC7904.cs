/*
 * Passes the database, the audit overdue escalation body query and the Messaging resource value to
 * BinaryColumnDataComparer.Compare. The overdue body update runs only if that call returns true;
 * otherwise Up leaves everything unchanged.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_22
{
    [Migration(20101206082904)]
    public class M20101206082904_UpdateAuditOverdueEscalationMessageBC7904 : Migration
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
