/*
 * Executes the AddCacheNotificationTriggerToStandardEventTemplate resource script against the
 * database as a single non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223161357)]
	public class M20100223161357_AddCachenotificationToStandardEventTemplate : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.AddCacheNotificationTriggerToStandardEventTemplate);
		}

		public override void Down()
		{
		}
	}
}
