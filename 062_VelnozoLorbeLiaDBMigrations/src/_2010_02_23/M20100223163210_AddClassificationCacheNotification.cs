/*
 * Inserts a CacheChangeNotification row for StandardEventTemplate with ChangeID 2. LastUpdated is
 * stamped with the database server's current time through getdate().
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223163210)]
	public class M20100223163210_AddClassificationCacheNotification : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery("INSERT into CacheChangeNotification (TableName, ChangeID, LastUpdated) VALUES ('StandardEventTemplate', 2, getdate())");
		}

		public override void Down()
		{
		}
	}
}
