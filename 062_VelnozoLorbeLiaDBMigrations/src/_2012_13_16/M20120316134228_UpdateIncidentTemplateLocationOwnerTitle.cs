/*
 * Sets the title of WorkloadMetric row 472 to "Incident Template Location Owner". A
 * later-versioned migration overwrites this title, and rollback is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_13_16
{
	[Migration( 20120316134228 )]
	public class M20120316134228_UpdateIncidentTemplateLocationOwnerTitle : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric SET Title = 'Incident Template Location Owner' WHERE ID = 472" );
		}

		public override void Down()
		{
		}
	}
}
