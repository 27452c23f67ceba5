/*
 * Adds an Int32 catch-all routing recipient column to AccountTemplate and links it to Person.ID
 * with a foreign key. Rollback removes them in reverse order.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_07
{
    [Migration(20120307161655)]
    public class M20120307161655_AddOccurrenceRouteCatchAllUserColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn("AccountTemplate", new Column("OccurrenceRoutingCatchAllRecipientUserID", DbType.Int32));
            Database.AddForeignKey("AccountTemplate_Person", "AccountTemplate", "OccurrenceRoutingCatchAllRecipientUserID", "Person", "ID");
        }

        public override void Down()
        {
            // The key is dropped first, because the column cannot be removed while a constraint
            // still references it.
            Database.RemoveForeignKey("AccountTemplate", "AccountTemplate_Person");
            Database.RemoveColumn("AccountTemplate", "OccurrenceRoutingCatchAllRecipientUserID");
        }
    }
}
