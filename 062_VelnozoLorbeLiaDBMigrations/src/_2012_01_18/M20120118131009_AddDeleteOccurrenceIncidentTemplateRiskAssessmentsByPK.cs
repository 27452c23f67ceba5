/*
 * Adds the stored procedure DeleteOccurrenceIncidentTemplateRiskAssessmentByPK from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118131009)]
    public class M20120118131009_AddDeleteOccurrenceIncidentTemplateRiskAssessmentsByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddDeleteOccurrenceIncidentTemplateRiskAssessmentByPK);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            // Supplies the procedure name that the AddSprocMigration base class declares.
            get { return "DeleteOccurrenceIncidentTemplateRiskAssessmentByPK"; }
        }
    }
}
