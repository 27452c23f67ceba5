/*
 * Inserts WorkloadMetric row 468 with the same column layout as row 467, but with the stage owner
 * resource strings for condition, select, count, title, person filter and tooltip. The
 * identity-insert statements around the insert let the explicit ID be stored. Down deletes the row
 * by that ID.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Velnozo.LorbeLia.Common.Constants;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_29
{
    [Migration(20120229131447)]
    public class M20120229131447_AddOccurrenceIncidentTemplateOwnershipStageOwnerMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        /// <summary>
        /// Shared by Up and Down, so a rollback deletes exactly the row added here, separate from
        /// row 467.
        /// </summary>
        private int mId = 468;

        public override void Up()
        {
            // Has to precede Insert because the row carries its own ID value.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, mTableName));
            // Columns and values pair by position, 14 each. ContextModuleKey receives "1",
            // Availability receives "4" and RegisterViewType receives null, while the enums are
            // cast to int before becoming strings.
            Database.Insert(mTableName,
                           new string[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "PersonFilter", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "RegisterViewType", "RecordColumnName" },
                           new string[] { mId.ToString(), 
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageOwnerCondition,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageOwnerSelectElement,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageOwnerCountElement,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageOwnerTitle,
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageOwnerPersonFilter,
                                          ((int)WorkloadMetricType.People).ToString(),
                                          ((int)LorbeLiaModuleKey.OccurrenceSetupData).ToString(),
                                          ((int)LorbeLiaUser.SystemPersonId).ToString(),
                                          OccurrenceIncidentTemplateOwnershipMetrics.SOccurrenceIncidentTemplateOwnershipStageOwnerTooltip,
                                          "1",
                                          "4",
                                          null,
                                          "ID"
                                          });
            // Runs only when Insert returns normally, against the same table name.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, mTableName));

        }

        public override void Down()
        {
            // Removes the single row with ID 468.
            Database.Delete(mTableName, "ID", mId.ToString());
        }
    }
}
