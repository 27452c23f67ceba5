/*
 * Sets OccurrenceRoutingEnabled to 0 on each AccountTemplate row where it is null. No row keeps a
 * null flag, and rollback is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_08
{
    [Migration(20120308162050)]
    public class M20120308162050_SetDefaultForRoutingWhereNull : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("UPDATE AccountTemplate SET OccurrenceRoutingEnabled = 0 WHERE OccurrenceRoutingEnabled Is Null");
        }

        public override void Down()
        {
        }
    }
}
