/*
 * Adds the stored procedure InsertNewOccurrenceIncidentTemplateRiskAssessment from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    /// <summary>
    /// This version is later than 20120118114511, which creates the risk assessment table.
    /// </summary>
    [Migration(20120118125849)]
    public class M20120118125849_AddInsertNewOccurrenceIncidentTemplateRiskAssessmentSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateRiskAssessment);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateRiskAssessment"; }
        }
    }
}
