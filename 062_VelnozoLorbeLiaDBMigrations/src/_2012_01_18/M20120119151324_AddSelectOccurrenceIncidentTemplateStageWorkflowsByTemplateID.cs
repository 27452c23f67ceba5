/*
 * Adds the stored procedure SelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    /// <summary>
    /// This version is later than 20120118095553, which creates the workflow table it is named
    /// after.
    /// </summary>
    [Migration(20120119151324)]
    public class M20120119151324_AddSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddSelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "SelectOccurrenceIncidentTemplateStageWorkflowsByTemplateID"; }
        }
    }
}
