/*
 * Rewrites the titles and tooltips of WorkloadMetric rows 467 to 477 and 479, with one SQL update
 * per column per row. Titles gain a braced {OccurrenceIncident} or {Occurrence} prefix, and most
 * tooltips carry a {0} slot. Rows 476 and 477 get tooltips only, and row 478 is not touched.
 * Rollback is empty.
 */
using Migrator.Framework;
using System;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_19
{
	[Migration( 20120319154605 )]
	public class M20120319154605_AddCustomisationToReassignmentMetrics : Migration
	{
		public override void Up()
		{
			//Titles
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Owner' WHERE ID = 467" );
			// Migrations run in version order, so these titles replace the plain "Incident ..."
			// titles set earlier on 467, 472, 473, 474 and 475. They also replace the resource
			// title that 479 was inserted with.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Stage Owner' WHERE ID = 468" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Stage Action Owner' WHERE ID = 469" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Stage Team Member' WHERE ID = 470" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Risk Assesment Owner' WHERE ID = 471" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Location Owner' WHERE ID = 472" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Stage Location Owner' WHERE ID = 473" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Stage Action Location Owner' WHERE ID = 474" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{OccurrenceIncident} Template Risk Assessment Location Owner' WHERE ID = 475" );
			// Only the routing metric 479 gets the {Occurrence} prefix. All the other titles use
			// {OccurrenceIncident}.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = '{Occurrence} Routing Default Recipient' WHERE ID = 479" );

			//ToolTips
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Owner on {0} Template(s)' WHERE ID = 467" );
			// Braces go into the stored text as written, because ExecuteNonQuery gets the string
			// without any formatting call.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Owner on {0} Template Stage(s)' WHERE ID = 468" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Owner on {0} Template Stage Action(s)' WHERE ID = 469" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Team Member on {0} Template Stage(s)' WHERE ID = 470" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Owner on {0} Template Risk Assessment(s)' WHERE ID = 471" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Owner on {0} Location Ownership Template(s)' WHERE ID = 472" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Stage Owner on {0} Location Ownership Template(s)' WHERE ID = 473" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Stage Action Owner on {0} Location Ownership Template(s)' WHERE ID = 474" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Risk Assessment Owner on {0} Location Ownership Template(s)' WHERE ID = 475" );
			// Row 479's tooltip is plain text with no {0} slot.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Default recipient for Actions which have not been delegated to a user through the routes created' WHERE ID = 479" );
			// Rows 476 and 477 get identical tooltips and keep their existing titles.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Stakeholder on {0} Routes' WHERE ID = 476" );
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Tooltip = 'Stakeholder on {0} Routes' WHERE ID = 477" );
		}

		public override void Down()
		{

		}
	}
}
