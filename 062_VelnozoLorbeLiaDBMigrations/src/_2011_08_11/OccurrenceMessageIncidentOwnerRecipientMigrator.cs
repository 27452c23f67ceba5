/*
 * Shared by the four occurrence message migrations. PerformMigration looks up a dynamic role ID,
 * then the condition ID for the named message, and inserts one MessageRecipient row linking the
 * two. If either lookup returns nothing or a non-Int32 value, the method returns quietly and no
 * row is added.
 */
using System;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_11
{
    public class OccurrenceMessageIncidentOwnerRecipientMigrator
    {
        public static void PerformMigration(ITransformationProvider database, string messageName)
        {
            var roleID = database.ExecuteScalar(Resources.Messaging.SSelectOccurrenceIncidentOwnerDynamicRoleID);
            // The role lookup runs first, so the message condition query is not issued at all when
            // no integer role ID exists.
            if (roleID != null && roleID is Int32)
            {
                // messageName replaces {0} in the resource query. For example, "OccurrenceEdited"
                // selects that message's condition ID.
                var messageConditionID = database.ExecuteScalar(string.Format(Resources.Messaging.SSelectOccurrenceMessageConditionID, messageName));
                if (messageConditionID != null && messageConditionID is Int32)
                {
                    // Both IDs are converted with ToString because Insert takes string values,
                    // which are matched to the columns by position.
                    database.Insert(
                        "MessageRecipient",
                        new[]
                            {
                                "MessageSettingConditionID", "DynamicRoleID",
                                "RecipientType", "NotifyType", "IsManagerRecipient"
                            },
                        new[] { messageConditionID.ToString(), roleID.ToString(), "0", "1", "0" });
                }
            }
        }
    }
}
