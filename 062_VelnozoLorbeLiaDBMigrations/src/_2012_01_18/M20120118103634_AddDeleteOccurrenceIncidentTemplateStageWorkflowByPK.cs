/*
 * Adds the stored procedure DeleteOccurrenceIncidentTemplateStageWorkflowByPK from its
 * OccurrenceIncidentSprocs script, followed by the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118103634)]
    public class M20120118103634_AddDeleteOccurrenceIncidentTemplateStageWorkflowByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddDeleteOccurrenceIncidentTemplateStageWorkflowByPK);
            #region (base) add sproc migration
            // The base step runs only after the script finishes without an exception.
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentTemplateStageWorkflowByPK"; }
        }
    }
}
