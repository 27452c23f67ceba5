/*
 * Adds the stored procedure UpdateOccurrenceIncidentTemplateStageByPK from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_17
{
    [Migration(20120117151326)]
    public class M20120117151326_AddUpdateOccurrenceIncidentTemplateStageByPK : AddSprocMigration
    {
        public override void Up()
        {
            // The row count that ExecuteNonQuery returns is discarded.
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddUpdateOccurrenceIncidentTemplateStageByPK);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "UpdateOccurrenceIncidentTemplateStageByPK"; }
        }
    }
}
