/*
 * Adds the stored procedure DeleteOccurrenceIncidentTemplateClassificationByPK from its
 * OccurrenceIncidentSprocs script, then runs the AddSprocMigration base step.
 */
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118113109)]
    public class M20120118113109_AddDeleteOccurrenceIncidentTemplateClassificationByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.OccurrenceIncidentSprocs.SAddDeleteOccurrenceIncidentTemplateClassificationByPK);
            #region (base) add sproc migration
            base.Up();
            #endregion
        }

        protected override string SprocName
        {
            // Supplies the procedure name that the AddSprocMigration base class declares.
            get { return "DeleteOccurrenceIncidentTemplateClassificationByPK"; }
        }
    }
}
