/*
 * Replaces the Fields column of the Escalation row titled 'Action Overdue' in Module 15 with the
 * Escalation resource entry for incident action due fields. No other rows are affected.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_23
{
    [Migration(20101123090350)]
    public class M20101123090350_UpdateActionOverdueEscalationFieldColumnBC7897 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("Escalation", new[] { "Fields" }, new[] { Escalation.SUpdatedIncidentActionDueEscalationFieldsData }, "Title = 'Action Overdue' AND Module = 15");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
