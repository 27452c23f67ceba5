/*
 * Adds WorkloadMetric row 464 for active documents by author, inside the same On/Off bracket. Down
 * deletes the row by that ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100218152531)]
    public class M20100218152531_AddDocumentAuthorActiveOwnershipMetric : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // There are 14 pairs without DepartmentFilter. ModuleKey and ContextModuleKey are "3",
            // RegisterViewType "2", and RecordColumnName "ID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SDocumentAuthorActiveCondition, Workload.SDocumentAuthorActiveSelectElement, Workload.SDocumentAuthorActiveCountElement, 
                    Workload.SDocumentAuthorActiveTitle, Workload.SDocumentAuthorActivePersonFilter, "2", "3", "1", 
                    Workload.SDocumentAuthorActiveTooltip, "3", "4", "2", "ID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Up inserts this ID and Down removes it, so the two must agree.
        /// </summary>
        private const int mId = 464;
    }
}
