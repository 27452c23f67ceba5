/*
 * Inserts one WorkloadMetric row with fixed ID 435, taking its condition, select and count
 * elements, title, person filter and tooltip from the UserDefined6 entries of the Workload
 * resources. Down deletes that row by the same ID. The insert sits between the Constraints On and
 * Off statements, each formatted with the table name.
 */
using System;
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100129145444)]
    public class M20100129145444_AddNonConformanceUserDefinedField5OwnershipMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// The fixed ID is written into the ID column on Up and is the only key Down uses to find
        /// the row again.
        /// </summary>
        private int mId = 435;

        public override void Up()
        {
            // If the insert below throws, execution never reaches the matching Off statement.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));

            // Column names and values are matched by position, so both arrays must keep the same
            // length and order. Every value is passed as a string.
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
                Workload.SNonConformanceUserDefined6Condition, 
                Workload.SNonConformanceUserDefined6SelectElement, 
                Workload.SNonConformanceUserDefined6CountElement, 
                Workload.SNonConformanceUserDefined6Title, 
                Workload.SNonConformanceUserDefined6PersonFilter, 
                "2",        // WorkloadMetricType: 3 is a predefined system metric
                "1",        // ModuleKey: Non-conformances
                "1",
                Workload.SNonConformanceUserDefined6ToolTip, 
                "1",        // ContextModuleKey: Non-Conformances (no context)    
                "4",        // Availability: All Non-Conformances
                "1"         // Register View Type: Ownership
            });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
        }

        public override void Down()
        {
            // Down removes whatever row holds ID 435, whether or not Up created it.
            Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
