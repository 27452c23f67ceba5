/*
 * Rewrites seven configuration columns of WorkloadMetric row 405 with the stage metrics' updated
 * resource strings, including the null condition and target-date filter. Rollback writes the
 * reverted resource variants and clears RegisterViewType.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._22_12_2009
{
  /// <summary>
  /// The migrator orders migrations by this number, so this one runs before the other row updates
  /// from the same day.
  /// </summary>
  [Migration(20091222101803)]
  public class M20091222101803_UpdateStagesDueMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Values pair with columns by position. "Condition" takes SStageMetricsUpdatedNullCondition,
      // CountElement takes SStageMetricsUpdatedCountByStageTypeElement, and RegisterViewType takes
      // "2".
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] { 
          Workload.SStageMetricsUpdatedNullCondition,
          Workload.SStageMetricsUpdatedCountByStageTypeElement,
          Workload.SStageMetricsUpdatedDrillElement,
          Workload.SStageMetricsUpdatedPersonFilter,
          Workload.SStageMetricsUpdatedDepartmentFilter,
          Workload.SStageMetricsUpdatedTargetDateFilter,
          "2" 
        },
        "[ID] = 405");
    }

    public override void Down()
    {
      // Rollback is limited to row 405 and writes null into RegisterViewType.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageMetricsRevertedNullCondition,
          Workload.SStageMetricsRevertedCountByStageTypeElement,
          Workload.SStageMetricsRevertedDrillElement,
          Workload.SStageMetricsRevertedPersonFilter,
          Workload.SStageMetricsRevertedDepartmentFilter,
          Workload.SStageMetricsRevertedTargetDateFilter,
          null
        },
        "[ID] = 405");
    }
  }
}
