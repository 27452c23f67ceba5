/*
 * Executes the OccurrenceIncidentSprocs resource SQL for selecting an occurrence incident by key
 * as one command when upgrading. The downgrade step performs no work.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_18
{
    [Migration(20100318113504)]
    public class M20100318113504_UpdateOccurrenceIncidentSprocForClassifications : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SUpdateSelectOccurrenceIncidentByPKBC7561);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
