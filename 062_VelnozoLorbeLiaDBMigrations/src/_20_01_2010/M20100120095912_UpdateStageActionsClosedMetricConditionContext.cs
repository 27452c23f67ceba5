/*
 * Points the WorkloadMetric row with ID 414 at the not-null condition and closed-date filter
 * resource strings, plus the shared count, drill, person and department elements. Rollback writes
 * the reverted resource variants.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._20_01_2010
{
  /// <summary>
  /// This runs before 20100120151353, which repeats this update on row 414 with RegisterViewType
  /// "3".
  /// </summary>
  [Migration(20100120095912)]
  public class M20100120095912_UpdateStageActionsClosedMetricConditionContext : Migration
  {

    public override void Up()
    {
      // Values map by index: DateFilter, the sixth column, takes
      // SStageActionMetricsClosedDateFilter, and RegisterViewType takes "2".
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
          "2" 
        },
        "[ID] = 414");
    }

    public override void Down()
    {
      // Rollback touches only row 414 and sets RegisterViewType to null.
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
