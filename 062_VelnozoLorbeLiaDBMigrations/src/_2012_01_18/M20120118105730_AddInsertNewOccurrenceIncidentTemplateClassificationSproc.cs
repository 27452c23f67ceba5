/*
 * Adds the stored procedure InsertNewOccurrenceIncidentTemplateClassification from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    /// <summary>
    /// This version is later than 20120118105140, which creates the classification link table.
    /// </summary>
    [Migration(20120118105730)]
    public class M20120118105730_AddInsertNewOccurrenceIncidentTemplateClassificationSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddInsertNewOccurrenceIncidentTemplateClassification);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateClassification"; }
        }
    }
}
