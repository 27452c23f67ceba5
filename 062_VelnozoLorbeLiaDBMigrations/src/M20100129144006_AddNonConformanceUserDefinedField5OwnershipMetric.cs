/*
 * Inserts one WorkloadMetric row with a fixed ID, taking its condition, select and count elements,
 * title, person filter and tooltip from the UserDefined5 entries of the Workload resources. Down
 * deletes that row by the same ID. The insert sits between the Constraints On and Off statements,
 * each formatted with the table name.
 */
using System;
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100129144006)]
    public class M20100129144006_AddNonConformanceUserDefinedField5OwnershipMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// The fixed ID is written into the ID column on Up and is the only key Down uses. If this
        /// value changes, Up and Down still agree.
        /// </summary>
        private int mId = 434;

        public override void Up()
        {
            // If the insert below throws, execution never reaches the matching Off statement.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Column names and values are matched by position, so both arrays must keep the same
            // length and order. Every value, numbers included, is passed as a string.
            Database.Insert(mTableName, new string[] 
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
                "RegisterViewType"
            }, new string[] 
            {
                mId.ToString(), 
                Workload.SNonConformanceUserDefined5Condition, 
                Workload.SNonConformanceUserDefined5SelectElement, 
                Workload.SNonConformanceUserDefined5CountElement, 
                Workload.SNonConformanceUserDefined5Title, 
                Workload.SNonConformanceUserDefined5PersonFilter, 
                "2",        // WorkloadMetricType: 3 is a predefined system metric
                "1",        // ModuleKey: Non-conformances
                "1",
                Workload.SNonConformanceUserDefined5ToolTip, 
                "1",        // ContextModuleKey: Non-Conformances (no context)    
                "4",        // Availability: All Non-Conformances
                "1"         // Register View Type: Ownership
            });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Down removes whatever row holds ID 434, whether or not Up created it.
            Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
