/*
 * Adds the stored procedure InsertNewOccurrenceIncidentTemplateAction from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    /// <summary>
    /// This version is later than 20120117155806, which creates the
    /// OccurrenceIncidentTemplateAction table.
    /// </summary>
    [Migration(20120118085448)]
    internal class M20120118085448_AddInsertNewOccurrenceIncidentTemplateActionSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateAction);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateAction"; }
        }
    }
}
