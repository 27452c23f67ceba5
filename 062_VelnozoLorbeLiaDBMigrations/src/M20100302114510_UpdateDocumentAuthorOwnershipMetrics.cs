/*
 * Runs three updates on WorkloadMetric using Workload resource text: new Titles for rows 451 and
 * 452, then one shared CountElement value for rows 463 and 464.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100302114510)]
    public class M20100302114510_UpdateDocumentAuthorOwnershipMetrics : Migration
    {
        private const string mTableName = "WorkloadMetric";

        #region Migration Members

        /// <summary>
        /// Each update has its own literal ID filter and touches different rows, so the three calls
        /// do not depend on each other's order. An ID that is absent matches no rows.
        /// </summary>
        public override void Up()
        {
            //Active and Draft Document Author Ownerships

            Database.Update(
                mTableName,
                new string[]
                {
                    "Title",
                },
                new string[]
                { 
                    Resources.Workload.SDocumentDraftOwnerTitle2,
                },
                "ID = 451");

            Database.Update(
                mTableName,
                new string[]
                {
                    "Title",
                },
                new string[]
                { 
                    Resources.Workload.SDocumentActiveOwnerTitle2,
                },
                "ID = 452");

            // The or filter writes the same CountElement to both 463 and 464 in one statement.
            Database.Update(
                mTableName,
                new string[]
                {
                    "CountElement"
                },
                new string[]
                { 
                    Resources.Workload.SDocumentAuthorCountElement
                },
                "ID = 463 or ID = 464");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
