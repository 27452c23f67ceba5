/*
 * Executes the resource script that alters the occurrence-incident lazy-load procedure for risk
 * assessments, as a single non-query command against the database.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
    [Migration(20100224154225)]
    public class M20100224154225_AddRiskAssessmentsCountToOccurrenceIncidentLazyLoadSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.AlterOccurrenceIncidentLazyLoadSprocForRiskAssessments);
        }

        public override void Down()
        {
        }
    }
}
