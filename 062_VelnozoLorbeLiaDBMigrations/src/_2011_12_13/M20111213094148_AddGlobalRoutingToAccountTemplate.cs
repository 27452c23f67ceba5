/*
 * Adds a Boolean OccurrenceRoutingEnabled column to AccountTemplate, and Down removes the same
 * column, undoing Up.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_12_13
{
    using System;
    using Migrator.Framework;
    using System.Data;

    [Migration(20111213094148)]
    public class M20111213094148_AddGlobalRoutingToAccountTemplate : Migration
    {
        public override void Up()
        {
            // This code sets no value on existing rows.
            Database.AddColumn("AccountTemplate", "OccurrenceRoutingEnabled", DbType.Boolean);
       }

        public override void Down()
        {
            Database.RemoveColumn("AccountTemplate", "OccurrenceRoutingEnabled");

       }
    }
}
