/*
 * Adds WorkloadMetric row 446 with an explicit ID and the master event trainer ownership resource
 * values; Up first runs Down so that a rerun replaces the row, and Down deletes the row by ID.
 */
namespace Velnozo.LorbeLia.DBMigrations
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100208112549)]
    public class M20100208112549_MasterEventOwnership : Migration
    {
        public override void Up()
        {
            // Deleting first means an existing row 446 cannot clash with the insert of the same
            // ID.
            Down();

            // The statement is formatted with the table name and runs before and after the insert
            // that supplies the ID column.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            Database.Insert(mTableName, new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType" }, new[] { mId.ToString(), Workload.SMasterEventTrainerOwnershipCondition, Workload.SMasterEventTrainerOwnershipSelectElement, Workload.SMasterEventTrainerOwnershipCountElement, Workload.SMasterEventTrainerOwnershipTitle, Workload.SMasterEventTrainerOwnershipPersonFilter, "2", "11", "1", Workload.SMasterEventTrainerOwnershipTooltip, "11", "4", "2" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            Database.Delete(mTableName, "ID", mId.ToString());
        }

        private string mTableName = "WorkloadMetric";
        private int mId = 446;
    }
}
