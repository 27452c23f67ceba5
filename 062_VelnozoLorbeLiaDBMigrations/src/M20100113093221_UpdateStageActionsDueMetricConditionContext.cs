/*
 * Rewrites seven columns of the WorkloadMetric row with ID 406: Up sets them from the stage action
 * metric resource strings with RegisterViewType set to 2, and Down sets them from the matching
 * reverted resource strings with RegisterViewType passed as null.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Migrator.Framework;

    using Resources;

    [Migration(20100113093221)]
    public class M20100113093221_UpdateStageActionsDueMetricConditionContext : Migration
    {
        public override void Up()
        {
            // Columns and values are paired by position, so both arrays must keep the same order
            // and length.
            Database.Update(
                "WorkloadMetric",
                new[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
                new[]
                    {
                        Workload.SStageActionMetricsNullCondition, Workload.SStageActionMetricsCountByActionElement,
                        Workload.SStageActionMetricsDrillElement, Workload.SStageActionMetricsPersonFilter, Workload.SStageActionMetricsDepartmentFilter, Workload.SStageActionMetricsTargetDateFilter, "2"
                    }, "[ID] = 406");            
        }

        public override void Down()
        {
            // Restores the same seven columns, in the same order, to the reverted strings, using
            // the same ID filter as Up.
            Database.Update(
                "WorkloadMetric",
                new[] { "Condition", "CountElement", "DrillElement", "PersonFilter", "DepartmentFilter", "DateFilter", "RegisterViewType" },
                new[]
                    {
                        Workload.SStageActionMetricsRevertedNullCondition, Workload.SStageActionMetricsRevertedCountByActionElement,
                        Workload.SStageActionMetricsRevertedDrillElement, Workload.SStageActionMetricsRevertedPersonFilter, Workload.SStageActionMetricsRevertedDepartmentFilter, Workload.SStageActionMetricsRevertedTargetDateFilter, null
                    }, "[ID] = 406");            
        }
    }
}
