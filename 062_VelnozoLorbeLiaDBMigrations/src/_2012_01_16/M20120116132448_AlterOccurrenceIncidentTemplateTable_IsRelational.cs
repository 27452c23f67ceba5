/*
 * Adds a Boolean column named IsRelational to the OccurrenceIncidentTemplate table.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_16
{
    [Migration(20120116132448)]
    public class M20120116132448_AlterOccurrenceIncidentTemplateTable_IsRelational : Migration
    {
        public override void Up()
        {
            // The default of false lets this NOT NULL column be added to a table that already
            // holds rows; those rows then read false.
            Database.AddColumn("OccurrenceIncidentTemplate", "IsRelational", System.Data.DbType.Boolean, 1, ColumnProperty.NotNull,false);
        }

        public override void Down()
        {
        }
    }
}
