/*
 * Rewrites eight configuration columns of WorkloadMetric row 417 using the not-null condition,
 * closed-date filter, group element and an incident-based count element from the stage metrics'
 * updated resources. Rollback writes reverted resource values and clears RegisterViewType.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._22_12_2009
{
  /// <summary>
  /// This number is the highest of the day's stage migrations, so it runs last among them.
  /// </summary>
  [Migration(20091222110737)]
  public class M20091222110737_UpdateStagesClosedCountByIncidentMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Values pair with columns by position. CountElement, second, takes
      // SStageMetricsUpdatedCountByIncidentElement, and GroupElement, third, takes
      // SStageMetricsUpdatedGroupElement.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageMetricsUpdatedNotNullCondition,
          Workload.SStageMetricsUpdatedCountByIncidentElement,
          Workload.SStageMetricsUpdatedGroupElement,
          Workload.SStageMetricsUpdatedDrillElement,
          Workload.SStageMetricsUpdatedPersonFilter,
          Workload.SStageMetricsUpdatedDepartmentFilter,
          Workload.SStageMetricsUpdatedClosedDateFilter,
          "2"
        },
        "[ID] = 417");
    }

    public override void Down()
    {
      // Rollback touches only row 417. CountElement receives
      // SStageMetricsRevertedCountByStageTypeElement, and RegisterViewType becomes null.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageMetricsRevertedNotNullCondition,
          Workload.SStageMetricsRevertedCountByStageTypeElement,
          Workload.SStageMetricsRevertedGroupElement,
          Workload.SStageMetricsRevertedDrillElement,
          Workload.SStageMetricsRevertedPersonFilter,
          Workload.SStageMetricsRevertedDepartmentFilter,
          Workload.SStageMeticsRevertedClosedDateFilter,
          null
        },
        "[ID] = 417");
    }
  }
}
