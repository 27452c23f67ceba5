/*
 * Executes the select-by-PK script that adds the revision field. By version it runs after the
 * migration that adds RevisionID to OccurrenceIncident, so the column exists.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
    [Migration(20100224153952)]
    public class M20100224153952_AlterSelectOccurrenceIncidentByPKSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SSelectOccurrenceIncidentByPKAddedRevisionField);
        }

        public override void Down()
        {
        }
    }
}
