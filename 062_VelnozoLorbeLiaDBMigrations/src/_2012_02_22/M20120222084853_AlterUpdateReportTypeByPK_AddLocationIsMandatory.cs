/*
 * Alters the report type update-by-key procedure from an OccurrenceIncidentSprocs script. It is
 * ordered after the LocationIsMandatory column exists, and Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_22
{
    [Migration(20120222084853)]
    public class M20120222084853_AlterUpdateReportTypeByPK_AddLocationIsMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterUpdateReportTypeByPK_AddLocationIsMandatory);
        }

        public override void Down()
        {
            
        }
    }
}
