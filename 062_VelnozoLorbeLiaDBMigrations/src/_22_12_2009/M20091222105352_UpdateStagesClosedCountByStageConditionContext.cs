/*
 * Rewrites seven configuration columns of WorkloadMetric row 413 with the not-null condition and
 * closed-date filter from the stage metrics' updated resources, counting by stage type. Rollback
 * writes the reverted resource strings and clears RegisterViewType.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._22_12_2009
{
  /// <summary>
  /// In number order, this runs after 20091222104553 and before 20091222110737.
  /// </summary>
  [Migration(20091222105352)]
  public class M20091222105352_UpdateStagesClosedCountByStageConditionContext : Migration
  {

    public override void Up()
    {
      // Values map by index. "Condition" takes SStageMetricsUpdatedNotNullCondition, DateFilter
      // takes SStageMetricsUpdatedClosedDateFilter, and RegisterViewType takes "2".
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] { 
          Workload.SStageMetricsUpdatedNotNullCondition,
          Workload.SStageMetricsUpdatedCountByStageTypeElement,
          Workload.SStageMetricsUpdatedDrillElement,
          Workload.SStageMetricsUpdatedPersonFilter,
          Workload.SStageMetricsUpdatedDepartmentFilter,
          Workload.SStageMetricsUpdatedClosedDateFilter,
          "2" 
        },
        "[ID] = 413");
    }

    public override void Down()
    {
      // Rollback is limited to row 413. DateFilter receives SStageMeticsRevertedClosedDateFilter,
      // and RegisterViewType becomes null.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageMetricsRevertedNotNullCondition,
          Workload.SStageMetricsRevertedCountByStageTypeElement,
          Workload.SStageMetricsRevertedDrillElement,
          Workload.SStageMetricsRevertedPersonFilter,
          Workload.SStageMetricsRevertedDepartmentFilter,
          Workload.SStageMeticsRevertedClosedDateFilter,
          null
        },
        "[ID] = 413");
    }
  }
}
