/*
 * Overwrites the Condition column of the WorkloadMetric row with ID 370 using the Workload
 * resource value for change request implementation. Every other metric row is left unchanged.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_01
{
    [Migration(20101201142325)]
    public class M20101201142325_UpdateChangeRequestsImplementationConditionBC7439 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("WorkloadMetric", new[] { "Condition" }, new[] { Workload.SUpdateChangeRequestImplementationConditionBC7439 }, "ID = 370");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
