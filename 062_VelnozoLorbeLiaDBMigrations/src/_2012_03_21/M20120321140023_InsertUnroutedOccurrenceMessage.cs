/*
 * Inserts the unrouted occurrence message into MessageSettings from a resource script while
 * identity insert is on for that table. It then turns identity insert off and adds the message's
 * setting condition. Rollback is empty.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;
using System;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_21
{
	[Migration(20120321140023)]
	public class M20120321140023_InsertUnroutedOccurrenceMessage : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( String.Format( Constraints.SSetIdentityInsertOn, "MessageSettings" ) );
			Database.ExecuteNonQuery( Messaging.SInsertUnroutedOccurrenceMessage );
			Database.ExecuteNonQuery( String.Format( Constraints.SSetIdentityInsertOff, "MessageSettings" ) );
			Database.ExecuteNonQuery( Messaging.SInsertUnroutedOccurrenceMessageSettingCondition );
		}

		public override void Down()
		{
		}
	}
}
