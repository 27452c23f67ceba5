/*
 * Creates the risk assessment owner delete-by-key procedure from the ownership resource script,
 * then calls the AddSprocMigration base Up. SprocName provides that base class with the procedure
 * name, and Down is inherited.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213144724)]
    public class M20120213144724_CreateDeleteOccurrenceIncidentTemplateRiskAssessmentOwnerByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SDeleteOccurrenceIncidentTemplateRiskAssessmentOwnerByPK);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteOccurrenceIncidentTemplateRiskAssessmentOwnerByPK"; }
        }
    }
}
