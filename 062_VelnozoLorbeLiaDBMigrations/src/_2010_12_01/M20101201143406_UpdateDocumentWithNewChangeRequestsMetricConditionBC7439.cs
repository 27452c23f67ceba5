/*
 * Writes the Workload resource condition for documents with new change requests into the Condition
 * column. Only the WorkloadMetric row with ID 369 changes.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_01
{
    [Migration(20101201143406)]
    public class M20101201143406_UpdateDocumentWithNewChangeRequestsMetricConditionBC7439 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("WorkloadMetric", new[] { "Condition" }, new[] { Workload.SUpdateDocumentNewChangeRequestsConditionBC7439 }, "ID = 369");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
