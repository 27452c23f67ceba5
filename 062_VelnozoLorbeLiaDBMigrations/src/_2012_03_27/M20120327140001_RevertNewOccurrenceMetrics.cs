/*
 * Sets WorkloadMetric rows 420 and 421 to the fifth mandatory and non-mandatory conditions and
 * clears their PersonFilter and DepartmentFilter. This removes the filter paths that an earlier
 * migration set on these rows. Up calls the two helpers in turn, and rollback is empty.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_27
{
    [Migration(20120327140001)]
    public class M20120327140001_RevertNewOccurrenceMetrics : Migration
    {
        private const string TableName = "WorkloadMetric";
        /// <summary>
        /// Both helpers pass null in the second and third positions, which sets PersonFilter and
        /// DepartmentFilter to null.
        /// </summary>
        readonly string[] mUpdateColumns = new[] { "Condition", "PersonFilter", "DepartmentFilter" };

        public override void Up()
        {
            Revert420();
            Revert421();
        }

        private void Revert420()
        {
            Database.Update(TableName, mUpdateColumns, new[] { Occurrences.SMetricConditionNewMandatoryOccurrences5, null, null }, @"ID = 420");
        }

        private void Revert421()
        {
            Database.Update(TableName, mUpdateColumns, new[] { Occurrences.SMetricConditionNewNonMandatoryOccurrences5, null, null }, @"ID = 421");
        }

        public override void Down()
        {

        }
    }
}
