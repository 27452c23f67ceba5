using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_02
{
    /// <summary>
    /// Migration which updates the Occurrence new incidents metrics to account for the new ownership system
    /// </summary>
    [Migration(20120302143430)]
    public class M20120302143430_UpdateNewOccurrencesMetrics : Migration
    {
        private const string TableName = "WorkloadMetric";
        /// <summary>
        /// This value is written into the PersonFilter column of both updated rows.
        /// </summary>
        private const string PersonFilter = "Person.ID";
        private const string DepartmentFilter = "Person.DepartmentID";

        public override void Up()
        {
            // The update value arrays below must follow this same column order.
            string[] columns = new string[] { "Condition", "PersonFilter", "DepartmentFilter" };

            // update the new OCcurrences metric
            Database.Update(TableName,
                            columns,
                            new string[] { Occurrences.SMetricConditionNewMandatoryOccurrences2, PersonFilter, DepartmentFilter },
                            "ID = 420");

            // update the new Non-Occurrences metric
            Database.Update(TableName,
                            columns,
                            new string[] { Occurrences.SMetricConditionNewNonMandatoryOccurrences2, PersonFilter, DepartmentFilter },
                            "ID = 421");
        }

        /// <summary>
        /// Down is empty, so rolling back leaves the updated conditions and filters in place.
        /// </summary>
        public override void Down()
        {
            // Not needed
        }
    }
}
