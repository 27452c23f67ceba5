/*
 * Runs an Escalation resource script, not an Audits one, for selecting group recipients by
 * escalation point condition. Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_08
{
    [Migration(20110708135946)]
    public class M20110708135946_AlterSelectGroupEscalationPointRecipientsByEscalationPointConditionID : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Escalation.SAlterSelectGroupEscalationPointRecipientsByEscalationPointConditionID);
        }

        public override void Down()
        {
        }
    }
}
