/*
 * Rewrites seven configuration columns of the WorkloadMetric row with ID 406, using values from
 * the Workload resource strings. Rollback writes the matching reverted resource values and clears
 * RegisterViewType.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._20_01_2010
{
  /// <summary>
  /// The migrator runs migrations in order of this number, so this one runs before 20100120151255,
  /// which rewrites the same row.
  /// </summary>
  [Migration(20100120095539)]
  public class M20100120095539_UpdateStageActionDueMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Columns and values pair by position: "Condition" gets SStageActionMetricsNullCondition,
      // and RegisterViewType gets the text "2". Both arrays must keep the same length and order.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] { 
          Workload.SStageActionMetricsNullCondition,
          Workload.SStageActionMetricsCountByActionElement,
          Workload.SStageActionMetricsDrillElementBC7365,
          Workload.SStageActionMetricsPersonFilter,
          Workload.SStageActionMetricsDepartmentFilter,
          Workload.SStageActionMetricsTargetDateFilter,
          "2" 
        },
        "[ID] = 406");
    }

    public override void Down()
    {
      // Rollback affects only row 406 and writes null into RegisterViewType.
      Database.Update(
        "WorkloadMetric", 
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageActionMetricsRevertedNullCondition,
          Workload.SStageActionMetricsRevertedCountByActionElement,
          Workload.SStageActionMetricsRevertedDrillElement,
          Workload.SStageActionMetricsRevertedPersonFilter,
          Workload.SStageActionMetricsRevertedDepartmentFilter,
          Workload.SStageActionMetricsRevertedTargetDateFilter,
          null
        },
        "[ID] = 406"); 
    }
  }
}
