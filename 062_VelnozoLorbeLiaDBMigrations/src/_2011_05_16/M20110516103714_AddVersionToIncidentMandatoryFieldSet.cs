/*
 * Adds a Version ROWVERSION column to IncidentMandatoryFieldSet; SQL Server changes its value on
 * every update of a row.
 */
using System;
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;


namespace Velnozo.LorbeLia.DBMigrations._2011_05_16
{
    [Migration(20110516103714)]
    public class M20110516103714_AddVersionToIncidentMandatoryFieldSet : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery("ALTER TABLE IncidentMandatoryFieldSet Add Version ROWVERSION");
        }

        /// <summary>
        /// Empty, so rollback keeps the column.
        /// </summary>
        public override void Down()
        {
        }
    }
}
