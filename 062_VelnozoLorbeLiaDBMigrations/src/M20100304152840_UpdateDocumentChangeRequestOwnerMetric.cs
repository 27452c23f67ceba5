/*
 * Rewrites three columns of WorkloadMetric row 440 (Condition, CountElement and PersonFilter) with
 * the second versions of the change-request owner resource strings.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100304152840)]
    public class M20100304152840_UpdateDocumentChangeRequestOwnerMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        private const int mID = 440;

        #region Migration Members

        public override void Up()
        {
            // The third value lands in PersonFilter because columns and values match by index.
            // Reordering one array without the other would put text in the wrong column.
            Database.Update(
                mTableName,
                new string[]
                {
                    "Condition", 
                    "CountElement", 
                    "PersonFilter",
                },
                new string[]
                { 
                    Resources.Workload.SDocumentChangeRequestOwnerCondition2,
                    Resources.Workload.SDocumentChangeRequestOwnerCountElement2,
                    Resources.Workload.SDocumentChangeRequestOwnerPersonFilter2
                },
                string.Format("ID = {0}", mID));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
