/*
 * Alters the procedure that selects report types, running after 20120222083557 adds the
 * LocationIsMandatory column. Rolling back this version changes nothing in the database.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_22
{
    [Migration(20120222084801)]
    public class M20120222084801_AlterSelectReportTypes_AddLocationIsMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectReportTypes_AddLocationIsMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
