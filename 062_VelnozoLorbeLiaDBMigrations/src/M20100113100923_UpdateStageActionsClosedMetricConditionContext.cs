/*
 * Applies the same pattern to WorkloadMetric row 414. Up writes new condition, count, drill,
 * filter and register view type values into the row. Down writes the reverted Workload strings
 * back.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Summary description for M20100113100923_UpdateStageActionsClosedMetricConditionContext
    /// </summary>
    [Migration(20100113100923)]
    public class M20100113100923_UpdateStageActionsClosedMetricConditionContext : Migration
    {
        #region Overrides

        

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            // Seven columns are paired with seven values by position, and GroupElement is left
            // untouched. The count, drill, person and department values share resource entries
            // with the update for row 409. Condition uses the not-null variant and DateFilter the
            // closed-date one.
            Database.Update("WorkloadMetric",
                new[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
                new[] { 
						Workload.SStageActionMetricsNotNullCondition, 
						Workload.SStageActionMetricsCountByActionElement,
                        Workload.SStageActionMetricsDrillElement, 
						Workload.SStageActionMetricsPersonFilter, 
						Workload.SStageActionMetricsDepartmentFilter,
                        Workload.SStageActionMetricsClosedDateFilter, 
						"2" },
                "[ID] = 414"
                );
        }

        /// <summary>
        /// Revert the metric settings.
        /// </summary>
        public override void Down()
        {
            // Six columns are reverted, and RegisterViewType stays at "2". The comma after the
            // last element is allowed by C# and adds no element.
            Database.Update("WorkloadMetric",
                new[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter" },
                new[] { 
						Workload.SStageActionMetricsRevertedNotNullCondition,
                        Workload.SStageActionMetricsRevertedCountByActionElement,
                        Workload.SStageActionMetricsRevertedDrillElement, 
						Workload.SStageActionMetricsRevertedPersonFilter, 
						Workload.SStageActionMetricsRevertedDepartmentFilter,
                         Workload.SStageActionMetricsRevertedClosedDateFilter,
						},
                "[ID] = 414"
                );
        }
        #endregion
    }
}
