/*
 * Alters the report type select-by-key procedure from an OccurrenceIncidentSprocs script. It is
 * ordered after 20120222083557 adds LocationIsMandatory, and Down is empty.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_22
{
    [Migration(20120222084704)]
    public class M20120222084704_AlterSelectReportTypeByPK_AddLocationIsMandatory : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectReportTypeByPK_AddLocationIsMandatory);
        }

        public override void Down()
        {
           
        }
    }
}
