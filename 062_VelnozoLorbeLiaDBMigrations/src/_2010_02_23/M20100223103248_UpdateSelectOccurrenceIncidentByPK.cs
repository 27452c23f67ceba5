/*
 * Executes the UpdateSelectOccurrenceIncidentByPK resource script. By version it runs after the
 * RaisedFromStandardEvent column is added.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223103248)]
	public class M20100223103248_UpdateSelectOccurrenceIncidentByPK : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdateSelectOccurrenceIncidentByPK);
		}

		public override void Down()
		{
		}
	}
}
