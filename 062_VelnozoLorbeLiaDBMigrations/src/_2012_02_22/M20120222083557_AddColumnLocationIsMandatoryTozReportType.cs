/*
 * Adds the Boolean LocationIsMandatory column to zReportType, passing false as the Column
 * constructor's third argument, and Down removes it. Migration 20120223102858 later sets NULL
 * values in this column to 0.
 */
using System;
using Migrator.Framework;
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_22
{
    [Migration(20120222083557)]
    public class M20120222083557_AddColumnLocationIsMandatoryTozReportType : Migration
    {
        public override void Up()
        {
            Database.AddColumn("zReportType", new Column("LocationIsMandatory", DbType.Boolean, false));
        }

        public override void Down()
        {
            Database.RemoveColumn("zReportType", "LocationIsMandatory");
        }
    }
}
