/*
 * Inserts WorkloadMetric row 467, a People-type metric under the OccurrenceSetupData module, with
 * its text taken from the ownership metric resources. The insert sits between identity-insert on
 * and off statements so the explicit ID can be written. Down deletes the row by the same ID.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Velnozo.LorbeLia.Common.Constants;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_29
{
    [Migration(20120229111111)]
    public class M20120229111111_AddOccurrenceIncidentTemplateOwnershipOwnerMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Used by both Up and Down, so a rollback removes exactly the row Up added.
        /// </summary>
        private int mId = 467;

        public override void Up()
        {
            // Must run before Insert, because the row supplies its own ID value.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));
            // The 14 values pair with the 14 columns by position, so ContextModuleKey gets "1",
            // Availability gets "4" and RegisterViewType gets null. Unlike row 421, PersonFilter
            // is set here and ActionTitle is not listed.
            Database.Insert(mTableName,
                           new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                           new string[] { mId.ToString(), 
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipOwnerCondition,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipOwnerSelectElement,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipOwnerCountElement,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipOwnerTitle,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipOwnerPersonFilter,
                                          ((int)WorkloadMetricType.People).ToString(),
                                          ((int)LorbeLiaModuleKey.OccurrenceSetupData).ToString(),
                                          ((int)LorbeLiaUser.SystemPersonId).ToString(),
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipOwnerTooltip,
                                          "1",
                                          "4",
                                          null,
                                          "ID"
                                          });
            // Reached only when Insert returns normally, and it uses the same table name as the on
            // statement.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));

        }

        public override void Down()
        {
            // Deletes the single row whose ID is 467.
            Database.Delete(mTableName, "ID", mId.ToString());
       }
    }
}
