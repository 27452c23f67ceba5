/*
 * Up runs the Escalation resource SQL for selecting person escalation point recipients as one
 * non-query command. Down is empty, so the change persists after rollback.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_29
{
    [Migration(20101129161517)]
    public class M20101129161517_UpdateSelectPersonEscalationPointRecipientsByEscalationPointConditionID : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Escalation.SUpdatedSelectPersonEscalationPointRecipientsBC7870);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
