/*
 * Runs the OccurrenceIncidentSprocs script for UpdateOccurrenceIncidentTemplateStageWorkflowByPK,
 * then runs the AddSprocMigration base step using the name below.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    internal class M20120118103741_AddUpdateOccurrenceIncidentTemplateStageWorkflowSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddUpdateOccurrenceIncidentTemplateStageWorkflowByPK);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            // Supplies the procedure name that the AddSprocMigration base class declares.
            get { return "UpdateOccurrenceIncidentTemplateStageWorkflowByPK"; }
        }
    }
}
