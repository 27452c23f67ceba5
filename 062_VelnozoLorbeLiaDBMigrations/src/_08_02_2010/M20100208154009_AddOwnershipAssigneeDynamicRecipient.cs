/*
 * Two migrations add ownership reassignment messaging: the first inserts DynamicRecipient row 92
 * with an explicit ID, and the second runs a message setting script, then adds a condition for
 * setting 145 and a recipient with DynamicRoleID 92.
 */
namespace Velnozo.LorbeLia.DBMigrations._08_02_2010
{
    using Velnozo.LorbeLia.DBMigrations.Resources;

    using Migrator.Framework;

    [Migration(20100208154009)]
    public class M20100208154009_AddOwnershipAssigneeDynamicRecipient : Migration
    {
        public override void Up()
        {
            // The statement is formatted with the table name and runs before and after the insert
            // that supplies ID 92.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "DynamicRecipient"));

            Database.Insert("DynamicRecipient", new[] { "ID", "Name", "ObjectPath", "Properties", "ApplyTo", "ModuleID" }, new[] { "92", "Ownership Assignee", "OwnershipReassignment", "NewId", "11", "9" });

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "DynamicRecipient"));
        }

        public override void Down()
        {
            Database.Delete("DynamicRecipient", "ID", "92");
        }
    }

    /// <summary>
    /// Its Down is empty, so rolling back leaves the setting, condition and recipient rows in
    /// place.
    /// </summary>
    [Migration(20100208155401)]
    public class M20100208155401_AddOwnershipReassignmentMessageSettingsAndRecipient : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "MessageSettings"));

            Database.ExecuteNonQuery(Messaging.SInsertActionOwnershipMessageSetting);

            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "MessageSettings"));

            Database.Insert("MessageSettingConditions", new[] { "MessageSettingID", "Condition", "Priority" }, new[] { "145", Messaging.SDefaultCondition, "0" });
            // The new condition's ID is read back as the largest ID in MessageSettingConditions
            // immediately after the insert, and it becomes the recipient's
            // MessageSettingConditionID.
            int msgSettingConditionId = (int)Database.ExecuteScalar("SELECT MAX(ID) FROM MessageSettingConditions");
            Database.Insert("MessageRecipient", new[] { "MessageSettingConditionID", "DynamicRoleID", "RecipientType", "NotifyType", "IsManagerRecipient" }, new[] { msgSettingConditionId.ToString(), "92", "0", "1", "0" });
        }

        public override void Down()
        {
        }
    }
}
