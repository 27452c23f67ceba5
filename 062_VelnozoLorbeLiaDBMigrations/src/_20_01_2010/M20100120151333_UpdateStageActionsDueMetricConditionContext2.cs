/*
 * Repeats the eight-column update of WorkloadMetric row 409 from migration 20100120095816 with
 * identical resource values, except RegisterViewType becomes "3". Rollback restores the reverted
 * resource strings and null.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._20_01_2010
{
  /// <summary>
  /// This number is higher than 20100120095816, so it runs later, and its "3" replaces the "2"
  /// written there.
  /// </summary>
  [Migration(20100120151333)]
  public class M20100120151333_UpdateStageActionsDueMetricConditionContext2 : Migration
  {

    public override void Up()
    {
      // Values pair with columns by index. GroupElement, in third place, takes
      // SStageActionsMetricsGroupElement, and the last entry, "3", goes to RegisterViewType.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageActionMetricsNullCondition,
          Workload.SStageActionMetricsCountByActionElement,
          Workload.SStageActionsMetricsGroupElement,
          Workload.SStageActionMetricsDrillElementBC7365,
          Workload.SStageActionMetricsPersonFilter,
          Workload.SStageActionMetricsDepartmentFilter,
          Workload.SStageActionMetricsTargetDateFilter,
          "3" 
        },
        "[ID] = 409");
    }

    public override void Down()
    {
      // Rolling back only this migration leaves RegisterViewType null on row 409, as the earlier
      // rollback does.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "GroupElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageActionMetricsRevertedNullCondition,
          Workload.SStageActionMetricsRevertedCountByActionElement,
          Workload.SStageActionsMetricsRevertedGroupElement,
          Workload.SStageActionMetricsRevertedDrillElement,
          Workload.SStageActionMetricsRevertedPersonFilter,
          Workload.SStageActionMetricsRevertedDepartmentFilter,
          Workload.SStageActionMetricsRevertedTargetDateFilter,
          null
        },
        "[ID] = 409");
    }
  }
}
