/*
 * Repeats the update of WorkloadMetric row 414 from migration 20100120095912, using the not-null
 * condition and closed-date filter resources, but sets RegisterViewType to "3". Rollback writes
 * the reverted values and null.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._20_01_2010
{
  /// <summary>
  /// This runs after 20100120095912 because of its higher number, so row 414 ends up holding "3".
  /// </summary>
  [Migration(20100120151353)]
  public class M20100120151353_UpdateStageActionsClosedMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Each value goes to the column at the same index. DateFilter gets
      // SStageActionMetricsClosedDateFilter, and the seventh value, "3", goes to RegisterViewType.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageActionMetricsNotNullCondition,
          Workload.SStageActionMetricsCountByActionElement,
          Workload.SStageActionMetricsDrillElementBC7365,
          Workload.SStageActionMetricsPersonFilter,
          Workload.SStageActionMetricsDepartmentFilter,
          Workload.SStageActionMetricsClosedDateFilter,
          "3" 
        },
        "[ID] = 414");
    }

    public override void Down()
    {
      // Rollback writes null into RegisterViewType for row 414 only.
      Database.Update(
        "WorkloadMetric",
        new string[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
        new string[] {
          Workload.SStageActionMetricsRevertedNotNullCondition,
          Workload.SStageActionMetricsRevertedCountByActionElement,
          Workload.SStageActionMetricsRevertedDrillElement,
          Workload.SStageActionMetricsRevertedPersonFilter,
          Workload.SStageActionMetricsRevertedDepartmentFilter,
          Workload.SStageActionMetricsRevertedClosedDateFilter,
          null
        },
        "[ID] = 414");
    }
  }
}
