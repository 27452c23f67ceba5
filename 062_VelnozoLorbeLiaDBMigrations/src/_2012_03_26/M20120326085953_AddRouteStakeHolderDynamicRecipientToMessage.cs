/*
 * Looks up the module 8 DynamicRecipient and the condition of message setting 149. It then inserts
 * a MessageRecipient joining them, with recipient type 0 and notify type 1.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_26
{
	[Migration( 20120326085953 )]
	public class M20120326085953_AddRouteStakeHolderDynamicRecipientToMessage : Migration
	{
		public override void Up()
		{
			// The unboxing cast throws on a null result, so both rows must already exist. With
			// several matches, only the first row's ID is used.
			int drID = (int)(object)Database.ExecuteScalar( "SELECT ID FROM DynamicRecipient WHERE ModuleID = 8" );
			int mscID = (int)(object)Database.ExecuteScalar( "SELECT ID FROM MessageSettingConditions WHERE MessageSettingID = 149" );

			Database.Insert( "MessageRecipient",
				new[] { "MessageSettingConditionID", "DynamicRoleID", "RecipientType", "NotifyType", "IsManagerRecipient" },
				new[] { mscID.ToString(), drID.ToString(), "0", "1", "0" }
			);
		}

		public override void Down()
		{
		}
	}
}
