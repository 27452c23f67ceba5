/*
 * Adds a Boolean RaisedFromStandardEvent column to OccurrenceIncident, passing false as the
 * column's default value through the Migrator AddColumn overload.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
    [Migration(20100223102656)]
    public class M20100223102656_AddRaisedFromStandardEventColumnToOccurrenceIncident : Migration
    {
        public override void Up()
        {
            Database.AddColumn("OccurrenceIncident", "RaisedFromStandardEvent", DbType.Boolean, false);
        }

        public override void Down()
        {
        }
    }
}
