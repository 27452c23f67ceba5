/*
 * Executes one OccurrenceIncidentSprocs script, the classifications-by-incident-ID fetch, as a
 * non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303152936)]
    public class M20100303152936_FetchClassifications_BC_7561_BC7564: Migration
    {
        #region Migration Members

        public override void Up()
        {
            // This is the last of the three incident fetch-script migrations in version order.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.BC7561_BC7564_FetchClassificationsByIncidentID);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
