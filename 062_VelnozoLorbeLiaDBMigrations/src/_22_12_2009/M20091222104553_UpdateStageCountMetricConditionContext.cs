/*
 * Rewrites eight configuration columns of WorkloadMetric row 408, GroupElement among them, using
 * the stage metrics' updated resource strings with the null condition and target-date filter.
 * Rollback restores each column's reverted resource value and nulls RegisterViewType.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._22_12_2009
{
  /// <summary>
  /// This runs after 20091222101803 and before the two closed-stage migrations, in number order.
  /// </summary>
  [Migration(20091222104553)]
  public class M20091222104553_UpdateStageCountMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Each value goes to the column at the same index. GroupElement, third, takes
      // SStageMetricsUpdatedGroupElement, and the final "2" goes to RegisterViewType. Both arrays
      // must stay aligned.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageMetricsUpdatedNullCondition,
          Workload.SStageMetricsUpdatedCountByStageTypeElement,
          Workload.SStageMetricsUpdatedGroupElement,
          Workload.SStageMetricsUpdatedDrillElement,
          Workload.SStageMetricsUpdatedPersonFilter,
          Workload.SStageMetricsUpdatedDepartmentFilter,
          Workload.SStageMetricsUpdatedTargetDateFilter,
          "2" 
        },
        "[ID] = 408");
    }

    public override void Down()
    {
      // Rollback touches only row 408. The third value, SStageMetricsRevertedGroupElement,
      // restores GroupElement.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageMetricsRevertedNullCondition,
          Workload.SStageMetricsRevertedCountByStageTypeElement,
          Workload.SStageMetricsRevertedGroupElement,
          Workload.SStageMetricsRevertedDrillElement,
          Workload.SStageMetricsRevertedPersonFilter,
          Workload.SStageMetricsRevertedDepartmentFilter,
          Workload.SStageMetricsRevertedTargetDateFilter,
          null
        },
        "[ID] = 408");
    }
  }
}
