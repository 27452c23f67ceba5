/*
 * Overwrites the Condition and ToolTip columns of the single WorkloadMetric row with ID 457, using
 * text from the Workload resources.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100226081551)]
    public class M20100226081551_UpdateActionDocumentNotFullyApprovedMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        private int mId = 457;

        #region Migration Members

        public override void Up()
        {
            // Columns and values pair by position, so both arrays must keep the same length and
            // order. The filter formats mId into "ID = 457", so only that row changes, and a
            // missing row changes nothing.
            Database.Update(
                mTableName,
                new string[]
                {
                    "Condition",
                    "ToolTip"
                },
                new string[]
                { 
                    Resources.Workload.SActiveDocumentsNotFullyApprovedOwnershipCondition,
                    Resources.Workload.SActiveDocumentsNotFullyApprovedOwnershipTooltip
                },
                string.Format("ID = {0}", mId));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
