/*
 * Sets RecordColumnName to ID on WorkloadMetric rows 439 and 466.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100305160803)]
    public class M20100305160803_UpdateDocumentCopyHolderOwnershipMetrics : Migration
    {
        private const string mTableName = "WorkloadMetric";
        #region Migration Members

        public override void Up()
        {
            // Row 466 was inserted with RecordColumnName RevisionID by migration 20100305113651,
            // which has a smaller version and runs first. This update replaces that value.
            Database.Update(
                mTableName,
                new string[]
                {
                    "RecordColumnName"
                },
                new string[]
                { 
                    "ID"
                },
                string.Format("ID = 439 or ID = 466"));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
