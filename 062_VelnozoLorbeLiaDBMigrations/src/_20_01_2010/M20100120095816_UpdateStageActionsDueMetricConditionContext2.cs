/*
 * Rewrites eight configuration columns of the WorkloadMetric row with ID 409, GroupElement among
 * them, using Workload resource strings. Rollback writes each column's reverted counterpart and
 * nulls RegisterViewType.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._20_01_2010
{
  /// <summary>
  /// This runs before migration 20100120151333, which updates row 409 again and sets
  /// RegisterViewType to "3".
  /// </summary>
  [Migration(20100120095816)]
  public class M20100120095816_UpdateStageActionsDueMetricConditionContext2 : Migration
  {

    public override void Up()
    {
      // Each value goes to the column at the same index, so GroupElement, the third column, gets
      // SStageActionsMetricsGroupElement. A new column needs its value inserted at the matching
      // position.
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
          "2" 
        },
        "[ID] = 409");
    }

    public override void Down()
    {
      // The where clause limits rollback to row 409, and RegisterViewType becomes null.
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
