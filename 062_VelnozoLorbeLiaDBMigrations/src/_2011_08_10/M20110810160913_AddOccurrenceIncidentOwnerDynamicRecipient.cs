/*
 * Inserts one DynamicRecipient row named Incident Owner for the Occurrence object path, with
 * Properties set to IncidentOwnerID. Down does not remove the row.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_10
{
    [Migration(20110810160913)]
    public class M20110810160913_AddOccurrenceIncidentOwnerDynamicRecipient : Migration
    {
        public override void Up()
        {
            // Each string value goes into the column at the same position in the first array, so
            // both arrays must keep the same order and length.
            Database.Insert(
                "DynamicRecipient",
                new[] { "Name", "ObjectPath", "Properties", "ApplyTo", "ModuleID", "IsManagerRecipient" },
                new[] { "Incident Owner", "Occurrence", "IncidentOwnerID", "26", "13", "0" });
        }

        public override void Down()
        {
        }
    }
}
