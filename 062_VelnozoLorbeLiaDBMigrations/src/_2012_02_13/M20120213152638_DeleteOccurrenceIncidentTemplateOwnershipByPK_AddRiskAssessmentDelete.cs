/*
 * Executes the resource script that alters the ownership delete-by-key procedure. It runs after
 * 20120213144724 creates the risk assessment owner delete procedure. Down makes no change.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213152638)]
    public class M20120213152638_DeleteOccurrenceIncidentTemplateOwnershipByPK_AddRiskAssessmentDelete : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SAlterDeleteOccurrenceIncidentTemplateOwnershipByPK_AddRiskAssessments);
        }

        public override void Down()
        {
           
        }
    }
}
