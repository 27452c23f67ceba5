using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_16
{
    /// <summary>
    /// Updates the check constraint on the IncidentMandatoryField table
    /// </summary>
    [Migration(20110516110620)]
    public class M20110516110620_UpdateCheckSourceForIncidentMandatoryFieldSet : Migration
    {
        /// <summary>
        /// Ups this instance.
        /// </summary>
        public override void Up()
        {
            // Replaces the check constraint on the source column with the rules held in the
            // resource script.
            Database.ExecuteNonQuery(IncidentSprocs.SUpdateCheckSourceForIncidentMandatoryFieldSetID);
        }

        /// <summary>
        /// Downs this instance.
        /// </summary>
        public override void Down()
        {
        }
    }
}
