/*
 * Sets the title of WorkloadMetric row 467 to "Incident Template Owner". A later-versioned
 * migration overwrites this title, and rollback is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_13_16
{
	[Migration( 20120316134114 )]
	public class M20120316134114_UpdateIncidentTemplateOwnerMetricTitle : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric SET Title = 'Incident Template Owner' WHERE ID = 467" );
		}

		public override void Down()
		{
		}
	}
}
