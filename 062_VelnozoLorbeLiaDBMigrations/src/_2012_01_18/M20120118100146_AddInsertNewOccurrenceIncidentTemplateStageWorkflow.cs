/*
 * Adds the stored procedure InsertNewOccurrenceIncidentTemplateStageWorkflow from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    /// <summary>
    /// This version is later than 20120118095553, which creates the workflow table.
    /// </summary>
    [Migration(20120118100146)]
    public class M20120118100146_AddInsertNewOccurrenceIncidentTemplateStageWorkflow : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateStageWorkflow);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateStageWorkflow"; }
        }
    }
}
