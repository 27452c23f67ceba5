/*
 * Sets the title of WorkloadMetric row 474 to "Incident Template Stage Action Location Owner". A
 * later-versioned migration overwrites this title, and rollback is empty.
 */
using Migrator.Framework;
using System;

namespace Velnozo.LorbeLia.DBMigrations._2012_13_16
{
	[Migration( 20120316134344 )]
	public class M20120316134344_UpdateIncidentTemplateStageActionLocationOwner : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric SET Title = 'Incident Template Stage Action Location Owner' WHERE ID = 474" );
		}

		public override void Down()
		{
		}
	}
}
