/*
 * Sets the Condition of WorkloadMetric row 456 to the SDocumentAwaitingApprovalOwnershipCondition
 * resource text.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100305095135)]
    public class M20100305095135_UpdateDocumentAwaitingApprovalMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        private const int mID = 456;

        #region Migration Members

        public override void Up()
        {
            // mID is a const, so the filter is always "ID = 456". If that row does not exist, the
            // update changes nothing.
            Database.Update(
                mTableName,
                new string[]
                {
                    "Condition"
                },
                new string[]
                { 
                    Resources.Workload.SDocumentAwaitingApprovalOwnershipCondition
                },
                string.Format("ID = {0}", mID));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
