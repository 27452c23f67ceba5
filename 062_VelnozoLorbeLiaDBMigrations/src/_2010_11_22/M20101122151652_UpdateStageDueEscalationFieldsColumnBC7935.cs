/*
 * Writes the Escalation resource value for incident stage due fields into the Fields column. Only
 * Escalation rows titled 'Stage Overdue' with Module 15 are affected.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_22
{
    [Migration(20101122151652)]
    public class M20101122151652_UpdateStageDueEscalationFieldsColumnBC7935 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("Escalation", new[] { "Fields" }, new[] { Escalation.SUpdatedIncidentStageDueEscalationFieldsData }, "Title = 'Stage Overdue' AND Module = 15");
        }

        public override void Down()
        {
        }
        #endregion
    }
}
