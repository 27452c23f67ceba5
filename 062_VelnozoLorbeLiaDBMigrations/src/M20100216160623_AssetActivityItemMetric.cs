/*
 * Replaces WorkloadMetric row 444. Up deletes any row with that ID, then reinserts it from the
 * asset-activity resources between the formatted Constraints On and Off statements. Down is empty,
 * so rollback leaves the new row in place.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration(20100216160623)]
    public class M20100216160623_AssetActivityItemMetric : Migration
    {
        public override void Up()
        {
            // Deleting first lets the insert reuse ID 444 whether or not the row already exists.
            // If no row matches, nothing is removed.
            Database.Delete(mTableName, "ID", mId.ToString());
            
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // There is no DepartmentFilter column here, giving 14 pairs. ModuleKey and
            // ContextModuleKey are "10", RegisterViewType "1", and RecordColumnName
            // "EquipmentItemID".
            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey",
                "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" }, 
                new[] { mId.ToString(), Workload.SAssetActivityDefinitionCondition, Workload.SAssetActivityDefinitionSelectElement, Workload.SAssetActivityDefinitionCountElement, 
                    Workload.SAssetActivityDefinitionTitle, Workload.SAssetActivityDefinitionPersonFilter, "2", "10", "1", 
                    Workload.SAssetActivityDefinitionTooltip, "10", "4", "1", "EquipmentItemID" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        { }

        private string mTableName = "WorkloadMetric";
        private const int mId = 444;
    }
}
