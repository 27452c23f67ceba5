/*
 * Alters the report type insert procedure through an OccurrenceIncidentSprocs script. It runs
 * after 20120222083557 adds LocationIsMandatory, and Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_22
{
    [Migration(20120222084607)]
    public class M20120222084607_AlterInsertNewReportType_AddLocationIsMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterInsertNewReportType_AddLocationIsMandatory);
        }

        public override void Down()
        {
           
        }
    }
}
