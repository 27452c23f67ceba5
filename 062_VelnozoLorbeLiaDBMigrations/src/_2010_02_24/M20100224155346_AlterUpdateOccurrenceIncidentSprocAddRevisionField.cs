/*
 * Executes the update procedure script that adds the revision field. By version it runs after
 * RevisionID is added to OccurrenceIncident.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
    [Migration(20100224155346)]
    public class M20100224155346_AlterUpdateOccurrenceIncidentSprocAddRevisionField : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SUpdateOccurrenceIncidentSprocAddRevisionField);
        }

        public override void Down()
        {
        }
    }
}
