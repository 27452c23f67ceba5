/*
 * Replaces the Condition of the WorkloadMetric row with ID 440 with the Workload resource value
 * for change request owners. Down performs no reversal.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_01
{
    [Migration(20101201143915)]
    public class M20101201143915_UpdateChangeRequestOwnerMetricConditionBC7439 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("WorkloadMetric", new[] { "Condition" }, new[] { Workload.SUpdateChangeRequestOwnerConditionBC7439 }, "ID = 440");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
