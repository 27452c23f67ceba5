/*
 * Adds WorkloadMetric row 463 for draft documents by author, inside the same On/Off bracket. Down
 * deletes the row by ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100218152732)]
    public class M20100218152732_AddDocumentAuthorDraftOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // The values match the active-author row except for the resource strings: 14 pairs,
            // ModuleKey "3", RegisterViewType "2", RecordColumnName "ID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SDocumentAuthorDraftCondition, Workload.SDocumentAuthorDraftSelectElement, Workload.SDocumentAuthorDraftCountElement, 
                    Workload.SDocumentAuthorDraftTitle, Workload.SDocumentAuthorDraftPersonFilter, "2", "3", "1", 
                    Workload.SDocumentAuthorDraftTooltip, "3", "4", "2", "ID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// The ID comes from this constant, so this row is 463 while the active-author migration
        /// uses 464.
        /// </summary>
        private const int mId = 463;
    }
}
