/*
 * Repeats the row-406 update from migration 20100120095539 with the same six resource values, but
 * sets RegisterViewType to "3". Rollback writes the same reverted values and null that the earlier
 * migration's rollback writes.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._20_01_2010
{
  /// <summary>
  /// Its higher number makes it run after 20100120095539, so once both Up methods have run, row 406
  /// holds "3".
  /// </summary>
  [Migration(20100120151255)]
  public class M20100120151255_UpdateStageActionDueMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Only the last value differs from the earlier migration. The other six come from the same
      // Workload entries, paired with columns by position.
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
          "3" 
        },
        "[ID] = 406");
    }

    public override void Down()
    {
      // Rolling back only this migration leaves RegisterViewType null on row 406, the same result
      // the earlier rollback gives.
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
