/*
 * Adds the stored procedure InsertNewOccurrenceIncidentTemplateStageTeamMember from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    /// <summary>
    /// This version is later than 20120118131346, which creates the team member table.
    /// </summary>
    [Migration(20120118132349)]
    public class M20120118132349_AddInsertNewOccurrenceIncidentTemplateStageTeamMemberSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateStageTeamMember);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateStageTeamMember"; }
        }
    }
}
