/*
 * Runs a resource script that alters the procedure deleting an incident template stage by key,
 * which covers deleting its workflows and team members. Down is empty, so rollback keeps it.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_08
{
    [Migration(20120308141946)]
    public class M20120308141946_AlterDeleteOccurrenceIncidentTemplateStageByPK_FixDeletionOfWorkflowAndTeamMembers : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterDeleteOccurrenceIncidentTemplateStageByPK_FixDeleteWorkflowsAndTeamMembers);
        }

        public override void Down()
        {
        }
    }
}
