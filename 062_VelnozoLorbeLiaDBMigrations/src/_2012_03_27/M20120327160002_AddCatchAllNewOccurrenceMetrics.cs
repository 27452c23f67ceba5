/*
 * Inserts WorkloadMetric rows 520 and 521 for unrouted new mandatory and non-mandatory
 * occurrences. Both use the same condition, select element and count element, and they differ only
 * in title, tooltip and action title. The explicit IDs go in between the table's identity-insert
 * on and off statements. Rollback is empty.
 */
using System;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_27
{
    [Migration(20120327160002)]
    public class M20120327160002_AddCatchAllNewOccurrenceMetrics : Migration
    {
        /// <summary>
        /// Positions in both value arrays follow this order. For example, the sixth value "1" is
        /// WorkloadMetricType, the seventh "13" is ModuleKey, the eleventh "2" is Availability and
        /// the last "ID" is RecordColumnName.
        /// </summary>
        readonly string[] mInsertColumns = new[] { "ID", "Condition", "SelectElement", "CountElement", "Title", "WorkloadMetricType", "ModuleKey", "CreatedByPersonID", "ToolTip", "ContextModuleKey", "Availability", "ActionTitle", "RegisterViewType", "RecordColumnName" };
        private const string TableName = "WorkloadMetric";
        
        public override void Up()
        {
           
        	Database.ExecuteNonQuery( String.Format( Constraints.SSetIdentityInsertOn, TableName ) );
            Database.Insert(TableName, mInsertColumns, new[] { "520", Workload.SNoOccurrencesCondition, Workload.SNewOccurrencesSelectElement, Workload.SNewOccurrencesCountElement, Workload.SUnroutedNewMandatoryOccurrencesTitle, "1", "13", "1", Workload.SUnroutedNewMandatoryOccurrencesToolTip, "13", "2", Workload.SUnroutedNewMandatoryOccurrencesActionTitle, "1", "ID" });
            Database.Insert(TableName, mInsertColumns, new[] { "521", Workload.SNoOccurrencesCondition, Workload.SNewOccurrencesSelectElement, Workload.SNewOccurrencesCountElement, Workload.SUnroutedNewNonMandatoryOccurrencesTitle, "1", "13", "1", Workload.SUnroutedNewNonMandatoryOccurrencesToolTip, "13", "2", Workload.SUnroutedNewNonMandatoryOccurrencesActionTitle, "1", "ID" });
        	Database.ExecuteNonQuery( String.Format( Constraints.SSetIdentityInsertOff, TableName ) );
        }

        public override void Down()
        {
            
        }
    }
}
