/*
 * Adds the stored procedure InsertNewOccurrenceIncidentTemplateStage from the
 * OccurrenceIncidentSprocs resources, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_17
{
    /// <summary>
    /// This version is later than 20120117105838, which creates the stage table.
    /// </summary>
    [Migration(20120117143527)]
    public class M20120117143527_AddInsertNewOccurrenceIncidentTemplateStageSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateStage);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateStage"; }
        }
    }
}
