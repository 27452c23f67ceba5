/*
 * Replaces only the Condition of WorkloadMetric rows 420 and 421 with the fourth mandatory and
 * non-mandatory resource conditions. PersonFilter and DepartmentFilter are left as they are.
 * Rollback is empty.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_15
{
	[Migration( 20120315180000 )]
	public class M20120315180000_UpdateNewOccurrenceMetrics : Migration
	{
		private const string TableName = "WorkloadMetric";

		public override void Up()
		{
			var columns = new[] { "Condition" };
			Database.Update( TableName, columns, new[] { Occurrences.SMetricConditionNewMandatoryOccurrences4 }, @"ID = 420" );
			Database.Update( TableName, columns, new[] { Occurrences.SMetricConditionNewNonMandatoryOccurrences4 }, @"ID = 421" );
		}

		public override void Down()
		{
		}
	}
}
