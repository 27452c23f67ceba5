using System;
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_16
{
    /// <summary>
    /// Edits the SelectIncidentMandatoryFieldSet sprocs to include Version
    /// </summary>
    [Migration(20110516103830)]
    public class M20110516103830_UpdateIncidentMandatoryFieldSetSelect : Migration
    {
        /// <summary>
        /// Ups this instance.
        /// </summary>
        public override void Up()
        {
            // Both select procedures are redefined so they return the new Version column; this
            // step needs the column to exist first.
            Database.ExecuteNonQuery(IncidentSprocs.SSelectIncidentMandatoryFieldSetByPK2);
            Database.ExecuteNonQuery(IncidentSprocs.SSelectIncidentMandatoryFieldSetBySourceTypeID2);
        }

        /// <summary>
        /// Reverses this instance.
        /// </summary>
        public override void Down()
        {
        }
    }
}
