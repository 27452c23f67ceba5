/*
 * Runs the OccurrenceIncidentSprocs script
 * SAddDeleteOccurrenceIncidentTemplateStageTeamMemberByPK, then runs the AddSprocMigration base
 * step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118132657)]
    public class M20120118132657_AddDeleteOccurrenceIncidentTemplateStageTeamMemberByTemplateStageIDAndPersonID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddDeleteOccurrenceIncidentTemplateStageTeamMemberByPK);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            // The name is keyed on both columns because the team member table has no ID column of
            // its own.
            get { return "DeleteOccurrenceIncidentTemplateStageTeamMemberByTemplateStageIDAndPersonID"; }
        }
    }
}
