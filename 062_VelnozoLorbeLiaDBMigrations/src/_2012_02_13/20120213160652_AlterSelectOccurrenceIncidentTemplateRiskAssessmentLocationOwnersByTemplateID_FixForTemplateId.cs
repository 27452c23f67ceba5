/*
 * Executes a resource script that alters the risk assessment location owners selection procedure.
 * Migration 20120213125302, earlier in version order, creates a procedure in this area. Rolling
 * this version back leaves the database unchanged.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213160652)]
    public class M20120213160652_AlterSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByTemplateID_FixForTemplateId : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByTemplateID_FixForSelect);
        }

        public override void Down()
        {
            
        }
    }
}
