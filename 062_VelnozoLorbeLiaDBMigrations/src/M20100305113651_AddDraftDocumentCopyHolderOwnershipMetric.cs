/*
 * Adds a new WorkloadMetric row with the fixed ID 466, built from draft copy-holder resource text
 * and literal settings, and Down deletes it again. Up places the insert between the
 * SSetIdentityInsertOn and SSetIdentityInsertOff statements, each formatted with the table name,
 * because the insert supplies ID explicitly. Later migrations 20100305130437 and 20100305160803
 * change this row's RegisterViewType and RecordColumnName.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100305113651)]
    public class M20100305113651_AddDraftDocumentCopyHolderOwnershipMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        /// <summary>
        /// Up and Down both use this value, so the row Down deletes is the same row Up inserted.
        /// </summary>
        private const int mID = 466;
        
        #region Migration Members

        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, mTableName));

            // Fourteen column names pair by index with fourteen values. ID gets "466" from
            // mID.ToString(), and the numeric settings are passed as strings.
            Database.Insert(
                mTableName,
                new string[]
                {
                    "ID", 
                    "Condition", 
                    "SelectElement", 
                    "CountElement", 
                    "Title",
                    "PersonFilter",
                    "WorkloadMetricType", 
                    "ModuleKey", 
                    "CreatedByPersonID",
                    "ToolTip",
                    "ContextModuleKey",
                    "Availability",
                    "RegisterViewType",
                    "RecordColumnName"
                },
                new string[]
                {
                    mID.ToString(), 
                    Resources.Workload.SDocumentCopyHolderDraftCondition, 
                    Resources.Workload.SDocumentCopyHolderDraftSelectElement, 
                    Resources.Workload.SDocumentCopyHolderDraftCountElement, 
                    Resources.Workload.SDocumentCopyHolderDraftTitle, 
                    Resources.Workload.SDocumentCopyHolderDraftPersonFilter,
                    "2", 
                    "3", 
                    "1",
                    Resources.Workload.SDocumentCopyHolderDraftTooltip,
                    "3",
                    "4",
                    "2",
                    "RevisionID"
                });

            // This Off statement is reached only when Insert returns without throwing.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Deletes by ID alone, so it removes row 466 even after the later migrations have
            // changed its columns.
            Database.Delete(mTableName, "ID", mID.ToString());
        }

        #endregion
    }
}
