/*
 * Sets the title of WorkloadMetric row 475 to "Incident Template Risk Assessment Location Owner".
 * A later-versioned migration overwrites this title, and rollback is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_13_16
{
	[Migration( 20120316134508 )]
	public class M20120316134508_UpdateIncidentTemplateRiskAssessmentLocationOwner : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric SET Title = 'Incident Template Risk Assessment Location Owner' WHERE ID = 475" );
		}

		public override void Down()
		{
		}
	}
}
