/*
 * Adds WorkloadMetric row 421. Its text fields come from the Workload resources, and its numeric
 * fields are enum values written as strings. Up wraps the insert in identity-insert on and off
 * statements so the explicit ID can be stored. Down deletes the row by that same ID, and migration
 * 20120227134310 later rewrites this row's Condition.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Velnozo.LorbeLia.Common.Constants;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_20
{
    [Migration(20120220155942)]
    public class M20120220155942_AddNewNonMandatoryOccurrencesMetric : Migration
    {
        /// <summary>
        /// Shared by Up and Down so that both act on the same table.
        /// </summary>
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Explicit key for the new row. Down deletes by this value, and 20120227134310 updates the
        /// row where ID = 421.
        /// </summary>
        private int mId = 421;

        public override void Up()
        {
            // The format string is filled with the table name, and the explicit ID in the insert
            // below depends on this running first.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));
            // Values pair with the column array by position, 14 of each. Enums are cast to int and
            // then to string because Insert takes string values. ModuleKey and ContextModuleKey
            // both receive Occurrences.
            Database.Insert(mTableName,
                           new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "ActionTitle", "RegisterViewType", "RecordColumnName" },
                           new string[] { mId.ToString(), 
                                          Workload.SNewNonMandatoryOccurrencesCondition,
                                          Workload.SNewNonMandatoryOccurrencesSelectElement,
                                          Workload.SNewNonMandatoryOccurrencesCountElement,
                                          Workload.SNewNonMandatoryOccurrencesTitle,
                                          ((int)WorkloadMetricType.Data).ToString(),
                                          ((int)LorbeLiaModuleKey.Occurrences).ToString(),
                                          ((int)LorbeLiaUser.SystemPersonId).ToString(),
                                          Workload.SNewNonMandatoryOccurrencesToolTip,
                                          ((int)LorbeLiaModuleKey.Occurrences).ToString(),
                                          ((int)MetricAvailability.System).ToString(),
                                          Workload.SNewNonMandatoryOccurrencesActionTitle,
                                          ((int)RecordsViewType.FlatRecord).ToString(),
                                          "ID"
                                          });
            // Reached only when Insert returns normally.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));
     
        }

        public override void Down()
        {
            // Removes exactly the row Up added, matched on ID 421.
            Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
