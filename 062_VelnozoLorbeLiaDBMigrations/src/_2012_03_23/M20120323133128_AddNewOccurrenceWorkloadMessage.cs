/*
 * Runs two resource scripts in order, first inserting a new occurrence workload message and then
 * its setting condition. No identity-insert statements are used, and rollback is empty.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_23
{
	[Migration( 20120323133128 )]
	public class M20120323133128_AddNewOccurrenceWorkloadMessage : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( Messaging.SInsertNewOccurrenceWorkloadMessage );
			Database.ExecuteNonQuery( Messaging.SInsertNewOccurrenceWorkloadMessageSettingCondition );
		}

		public override void Down()
		{
		}
	}
}
