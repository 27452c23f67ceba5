/*
 * Adds a message setting through a resource script run with identity insert on for
 * MessageSettings. It then gives setting 146 a condition holding the default condition at priority
 * 0 and attaches three recipients to that condition. The condition's ID is read back as the
 * highest ID in MessageSettingConditions. The three recipient rows differ only in DynamicRoleID
 * (1, 22 and 24).
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_17
{
    [Migration(20110517113852)]
    public class M20110517113852AddStageCanStartMessageSettingsAndRecipients : Migration
    {
        public override void Up()
        {
            // The on and off statements bracket only the insert script, since SQL Server lets
            // identity insert be on for just one table per session.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "MessageSettings"));

            Database.ExecuteNonQuery(Messaging.SInsertStageCanStartMessageSetting);

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "MessageSettings"));

            Database.Insert(
                "MessageSettingConditions",
                new[]
				{
					"MessageSettingID",
					"Condition",
                    "Priority"
				}, new[]
                           {
                               "146",
                               Messaging.SDefaultCondition,
                               "0"
                           }
                );
            // Must follow the condition insert, because the new row is taken to be the one with
            // the highest ID: if the highest ID was 40 before the insert and the new row got 41,
            // all three recipients point to 41.
            int messageSettingsConditionID = (int) Database.ExecuteScalar("SELECT MAX(ID) FROM MessageSettingConditions");

            /*
            insert recipients
            application/site consultant
            page consultant
            documents consultant */
            Database.Insert("MessageRecipient"
                            , new[]
				{
					"MessageSettingConditionID"
					, "DynamicRoleID"
					, "RecipientType"
					, "NotifyType"
					, "IsManagerRecipient"
				}, new[]
                           {
                               messageSettingsConditionID.ToString()
                               , "1"
                               , "0"
                               , "1"
                               , "0"
                           }
                );
            Database.Insert("MessageRecipient"
                            , new[]
				{
					"MessageSettingConditionID"
					, "DynamicRoleID"
					, "RecipientType"
					, "NotifyType"
					, "IsManagerRecipient"
				}, new[]
                           {
                               messageSettingsConditionID.ToString()
                               , "22"
                               , "0"
                               , "1"
                               , "0"
                           }
                );
            Database.Insert("MessageRecipient"
                            , new[]
				{
					"MessageSettingConditionID"
					, "DynamicRoleID"
					, "RecipientType"
					, "NotifyType"
					, "IsManagerRecipient"
				}, new[]
                           {
                               messageSettingsConditionID.ToString()
                               , "24"
                               , "0"
                               , "1"
                               , "0"
                           }
                );
        }

        /// <summary>
        /// Empty, so rollback leaves the setting, condition and recipients in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
