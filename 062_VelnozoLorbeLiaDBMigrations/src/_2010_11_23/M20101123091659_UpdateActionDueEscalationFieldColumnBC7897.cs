/*
 * Sets the Fields column on the Escalation row titled 'Action Due' with Module 15 to the incident
 * action due fields resource value. Rollback does nothing.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_23
{
    [Migration(20101123091659)]
    public class M20101123091659_UpdateActionDueEscalationFieldColumnBC7897 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("Escalation", new[] { "Fields" }, new[] { Escalation.SUpdatedIncidentActionDueEscalationFieldsData }, "Title = 'Action Due' AND Module = 15");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
