/*
 * Rewrites the metric definition stored in WorkloadMetric row 409 on upgrade and writes back the
 * reverted values on rollback. Both directions call Database.Update with parallel arrays, where
 * column names and the Workload resource strings written into them are matched by position.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20100113100232_UpdateStageActionsDueMetricConditionContext
	/// </summary>
    [Migration(20100113100232)]
    public class M20100113100232_UpdateStageActionsDueMetricConditionContext : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Eight columns are paired with eight values, so a value placed in the wrong slot
			// lands in the wrong column. RegisterViewType is set to the string "2". If no row has
			// ID 409, nothing changes.
			Database.Update("WorkloadMetric",
				new[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
				new[] { Workload.SStageActionMetricsNullCondition, Workload.SStageActionMetricsCountByActionElement, Workload.SStageActionsMetricsGroupElement,
						Workload.SStageActionMetricsDrillElement, Workload.SStageActionMetricsPersonFilter, Workload.SStageActionMetricsDepartmentFilter,
						Workload.SStageActionMetricsTargetDateFilter, "2" },
				"[ID] = 409"
				);
		}

		/// <summary>
		/// Revert the metric settings.
		/// </summary>
		public override void Down()
		{
			// Only seven columns are restored here. RegisterViewType keeps the "2" that Up wrote.
			Database.Update("WorkloadMetric",
				new[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter" },
				new[] { Workload.SStageActionMetricsRevertedNullCondition, Workload.SStageActionMetricsRevertedCountByActionElement, Workload.SStageActionsMetricsRevertedGroupElement,
						Workload.SStageActionMetricsRevertedDrillElement, Workload.SStageActionMetricsRevertedPersonFilter, Workload.SStageActionMetricsRevertedDepartmentFilter,
						Workload.SStageActionMetricsRevertedTargetDateFilter },
				"[ID] = 409"
				);
		}
		#endregion
	}
}
