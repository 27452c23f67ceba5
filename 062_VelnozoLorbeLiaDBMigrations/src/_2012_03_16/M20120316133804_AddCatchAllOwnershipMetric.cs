/*
 * Inserts WorkloadMetric row 479, a catch-all recipient ownership metric. Its condition, select
 * and count elements, title, person filter and tooltip come from resource strings. Rollback
 * deletes the row by the same ID.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using System;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_16
{
	[Migration(20120316133804)]
	public class M20120316133804_AddCatchAllOwnershipMetric : Migration
	{
		private string mTableName = "WorkloadMetric";
		/// <summary>
		/// Up and Down share this field, so the row deleted on rollback is the row inserted.
		/// </summary>
		private int mId = 479;

		public override void Up()
		{
			// The explicit ID is only inserted between the identity-insert on and off statements,
			// each formatted for this table.
			Database.ExecuteNonQuery( String.Format( Constraints.SSetIdentityInsertOn, mTableName ) );
			// Values match the columns by position: WorkloadMetricType 2, ModuleKey and
			// ContextModuleKey 15, CreatedByPersonID 1, Availability 4, RegisterViewType null and
			// RecordColumnName "ID".
			Database.Insert( mTableName, new[] { 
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
				"RegisterViewType",
				"RecordColumnName"
			}, new[] {
				mId.ToString(),
				OccurrenceIncidentTemplateOwnershipMetrics.SCatchAllRecipientCondition,
				OccurrenceIncidentTemplateOwnershipMetrics.SCatchAllRecipientSelectElement,
				OccurrenceIncidentTemplateOwnershipMetrics.SCatchAllRecipientCountElement,
				OccurrenceIncidentTemplateOwnershipMetrics.SCatchAllRecipientTitle,
				OccurrenceIncidentTemplateOwnershipMetrics.SCatchAllRecipientPersonFilter,
				"2",
				"15",
				"1",
				OccurrenceIncidentTemplateOwnershipMetrics.SCatchAllRecipientTooltip,
				"15",
				"4",
				null,
				"ID"
			} );
			Database.ExecuteNonQuery( String.Format( Constraints.SSetIdentityInsertOff, mTableName ) );
		}

		public override void Down()
		{
			Database.Delete( mTableName, "ID", mId.ToString() );
		}
	}
}
