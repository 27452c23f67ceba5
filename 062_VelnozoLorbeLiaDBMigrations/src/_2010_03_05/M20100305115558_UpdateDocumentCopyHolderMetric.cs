/*
 * Replaces the Title and ToolTip of WorkloadMetric row 439 with the second versions of the
 * copy-holder resource strings.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305115558)]
    public class M20100305115558_UpdateDocumentCopyHolderMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        private const int mID = 439;
        #region Migration Members

        public override void Up()
        {
            // Migration 20100305160803 later sets RecordColumnName to ID on row 439. This update
            // leaves that column alone.
            Database.Update(
                mTableName,
                new string[]
                {
                    "Title", 
                    "ToolTip"
                },
                new string[]
                { 
                    Resources.Workload.SDocumentCopyHolderTitle2,
                    Resources.Workload.SDocumentCopyHolderTooltip2
                },
                string.Format("ID = {0}", mID));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
