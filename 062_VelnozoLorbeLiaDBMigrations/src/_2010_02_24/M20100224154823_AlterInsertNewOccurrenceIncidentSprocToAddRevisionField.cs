/*
 * Executes the insert procedure script that adds the revision field. By version it runs after
 * RevisionID is added to OccurrenceIncident.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
    [Migration(20100224154823)]
    public class M20100224154823_AlterInsertNewOccurrenceIncidentSprocToAddRevisionField : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SInsertOccurrenceIncidentAddedRevisionFields);
        }

        public override void Down()
        {
        }
    }
}
