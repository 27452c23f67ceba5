/*
 * Executes the UpdateInsertNewOccurrenceIncident resource script. By version it runs after the
 * RaisedFromStandardEvent column is added.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223103412)]
	public class M20100223103412_UpdateInsertNewOccurrenceIncident : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdateInsertNewOccurrenceIncident);
		}

		public override void Down()
		{
		}
	}
}
