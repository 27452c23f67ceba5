/*
 * Overwrites the Fields column of the Escalation row titled 'Stage Due' with Module 15. The new
 * value is the Escalation resource entry for incident stage due fields; other rows are untouched.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_22
{
    [Migration(20101122151354)]
    public class M20101122151354_UpdateStageOverdueEscalationFieldsColumnBC7935 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("Escalation", new[] { "Fields" }, new[] { Escalation.SUpdatedIncidentStageDueEscalationFieldsData }, "Title = 'Stage Due' AND Module = 15");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
